/*
 * Shows one OtReq record as a form built at run time from the columns the server returns, and lets
 * the signed-in user submit, withdraw, approve or reject it. On first appearance, InitControls
 * reads the HoursDuration page setting. BindControls then fetches the record (GetNew or
 * GetDetails), fills slDetails with labels and entries, and adds the buttons that the user's role
 * and the record status allow. The entries' ClassId and Placeholder values are the shared state:
 * when a button is pressed, CheckValidate and GetAdjust find fields again by substrings of
 * ClassId. Save and OnApprove post the collected values to the OtReq service; on success they,
 * like Withdraw, raise Succeeded and pop the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Shared;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordOtReq : OtReqContentPage
    {
        /// <summary>
        /// The record this page was opened for. Its Id selects the details to load, and its EmpNo,
        /// Date, Shift and other fields fill new records and every outgoing adjust request.
        /// </summary>
        private OtReqItem _otreq;
        /// <summary>
        /// Set from the page setting by InitControls. When true, BindControls hides time in/out and
        /// shows separate hour and minute boxes for each _HRS column.
        /// </summary>
        public bool IsHoursDuration { get; set; }
        /// <summary>
        /// Raised after a successful save or approval and after a withdrawal. OnSucceeded passes
        /// the employee number or the record date as the sender, not this page.
        /// </summary>
        public event EventHandler Succeeded;
        /// <summary>
        /// True when the page creates a record instead of editing one. BindControls then loads via
        /// GetNew and pre-fills with AssignNew, Adjust posts to Insert, Withdraw is not offered,
        /// and the hr role alone does not get Approve and Reject.
        /// </summary>
        private bool _newRecord = false;
        #region Initialization

        /// <summary>
        /// page is the type of the page that opened this one. OnSucceeded compares its name with
        /// TimeSheet, and the reject handler pops back only for ViewOtReq. OnFirstLoad is set so
        /// that the first OnAppearing builds the form.
        /// </summary>
        public RecordOtReq(OtReqItem otreq, Type page, bool newRecord = false)
        {
            _newRecord = newRecord;
            InitializeComponent();
            _otreq = otreq;
            PreviousPage = page;
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            #region Check Token

            // A failed token check only shows its message; the form still loads after it.
            var response = await GetTimeSheetPageToken();

            if (!response.Result.Success)
            {
                await DisplayAlert("Alert", response.Result.Message, "OK");
            }

            #endregion

            // OnAppearing also runs when the user returns from a pushed page such as Reason, so
            // this flag keeps the form and its buttons from being built twice. InitControls must
            // finish first because BindControls reads IsHoursDuration.
            if (OnFirstLoad)
            {
                await InitControls();
                await BindControls();
                OnFirstLoad = false;
            }
        }

        #endregion

        #region Default Control

        private async void btnReject_Clicked(object sender, EventArgs e)
        {
            // The Reason page receives only this record's Id and reports the user's input back
            // through its OnAction event.
            var page = new Reason("Reject", new List<int> { _otreq.Id.Value });

            // The sender of OnAction is the ActionRequest built by the Reason page. It is passed
            // to the inherited OnAction, with the loading indicator shown meanwhile.
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                await OnAction((ActionRequest)s);
                IsLoading = false;

                // Only a page opened from ViewOtReq is popped after a reject; when opened from any
                // other page, the user stays here.
                if (PreviousPage != null && PreviousPage == typeof(ViewOtReq))
                {
                    await Navigation.PopAsync();
                }
            };

            await Navigation.PushAsync(page);
        }

        private async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            string description = "";

            // Validation runs on the current entries before any service call. On failure the
            // loading flag is cleared in the else branch, because the return skips the final
            // reset.
            var result = CheckValidate(ref description);

            if (result)
                await OnApprove();
            else
            {
                await DisplayAlert("Alert", $"{description}", "OK");
                IsLoading = false;
                return;
            }


            IsLoading = false;
        }

        /// <summary>
        /// Handler for the time, hour and minute entries. The rules that apply are chosen from
        /// substrings of the entry's ClassId, checked in this order. Setting entry.Text inside the
        /// handler raises TextChanged again, so each rewrite passes through this handler once more.
        /// </summary>
        public async void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;

            // Hour and minute boxes from hours-duration mode only get the numeric range check in
            // Validate.
            if (entry.ClassId.Contains("txtHour") || entry.ClassId.Contains("txtMin"))
            {
                Validate(entry);
                return;
            }

            if (entry.ClassId.Contains("hrs") || entry.ClassId.Contains("ot"))
            {
                Validate(entry);
                return;
            }

            // Entries whose ClassId contains req or bk are treated as typed clock times: the colon
            // is inserted automatically and each part is range-checked as the text grows.
            if ((entry.ClassId.Contains("req") || entry.ClassId.Contains("bk")) &&
                !string.IsNullOrEmpty(entry.Text))
            {
                // A lone colon typed as the first character is cleared.
                if (e.NewTextValue.Substring(e.NewTextValue.Length - 1, 1).Equals(":") && e.NewTextValue.Length == 1)
                    entry.Text = string.Empty;

                // Two digits of 24 or more cannot be an hour, so the text is cleared: 23 stays, 24
                // is removed.
                if (entry.Text.Length == 2 && entry.Text.ToInt() >= 24) entry.Text = string.Empty;

                // Text that reads as zero once colons are removed is kept only when it is
                // literally 0, 00 or 000; any other text that reads as zero is cleared.
                if (entry.Text.Replace(":", "").ToInt() == 0)
                {
                    var hr = entry.Text.Replace(":", "");
                    var isInvalidZero = hr.ToTrim() != "0" && hr.ToTrim() != "00" && hr.ToTrim() != "000";
                    if (isInvalidZero) entry.Text = string.Empty;
                }

                // Typing the third digit inserts a colon after the hour, so 083 becomes 08:3. With
                // one colon and six characters, a second colon goes in after the minutes, so
                // 08:305 becomes 08:30:5.
                if (!entry.Text.Contains(":") && entry.Text.Length == 3) entry.Text = entry.Text.Insert(2, ":");
                else if (entry.Text.Split(':').Length - 1 == 1 && entry.Text.Length == 6)
                    entry.Text = entry.Text.Insert(5, ":");

                // Once the text is hh:mm (5 characters) or hh:mm:ss (8), the first part must be
                // under 24 and every later part under 60. For example, 12:75 is cleared while
                // 12:45 stays. The first failing part clears the whole entry and stops the loop.
                if (entry.Text.Contains(":") && (entry.Text.Length == 5 || entry.Text.Length == 8))
                {
                    var timings = entry.Text.Split(':');
                    var count = 0;
                    foreach (var timing in timings)
                    {
                        if (count == 0)
                        {
                            if (timing.ToInt() >= 24)
                            {
                                entry.Text = string.Empty;
                                break;
                            }
                        }
                        else
                        {
                            if (timing.ToInt() >= 60)
                            {
                                entry.Text = string.Empty;
                                break;
                            }
                        }

                        count++;
                    }
                }
            }
            else
            {
                // Other entries only get an alert when ToTimeNull reads their text as exactly
                // zero; the text itself is left unchanged.
                if (entry.ClassId.Contains("timein") && !string.IsNullOrEmpty(entry.Text) &&
                    entry.Text.ToTimeNull() == TimeSpan.Zero)
                {
                    await DisplayAlert("Alert", "Invalid Format Timing In.", "OK");
                    return;
                }

                if (entry.ClassId.Contains("timeout") && !string.IsNullOrEmpty(entry.Text) &&
                    entry.Text.ToTimeNull() == TimeSpan.Zero)
                {
                    await DisplayAlert("Alert", "Invalid Format Timing Out.", "OK");
                    return;
                }
            }
        }

        #endregion

        #region Main Control

        /// <summary>
        /// This procedure performs the following:
        /// -- Get HoursDuration setting value from Request Setting

        /// </summary>
        private async Task InitControls()
        {
            // If the page call fails, the alert is shown and IsHoursDuration keeps its current
            // value, which is false on first load, so the form is built in time in/out mode.
            try
            {
                var response = await GetOtReqPage();

                // Only the token value 1 turns hours-duration mode on; any other value turns it
                // off.
                IsHoursDuration = response.Token["HoursDuration"] == "1";
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Checks each Entry directly under slDetails before submit or approve, and returns false
        /// if any fails. Each failure overwrites description, so only the message of the last
        /// failing entry is shown. Hour and minute boxes sit inside nested StackLayouts rather than
        /// directly under slDetails, so they are not visited here.
        /// </summary>
        public bool CheckValidate(ref string description)
        {
            var isValid = true;

            foreach (var control in slDetails.Children)
            {
                if (control is Entry)
                {
                    var entry = (Entry)control;
                    // A filled-in time entry must parse as a time; an empty one passes.
                    if (entry.ClassId.Contains("time"))
                        if (!string.IsNullOrEmpty(entry.Text))
                            if (entry.Text.ToTimeNull() == null)
                            {
                                description = "Incorrect Timing format.";
                                isValid = false;
                            }

                    // supremark is tested before remark because the sup remark ClassId also
                    // contains remark. Whether a remark is required is read from the Required
                    // placeholder that BindControls sets for mandatory columns.
                    if (entry.ClassId.Contains("supremark"))
                    {
                        if (string.IsNullOrEmpty(entry.Text) && entry.Placeholder.Contains("Required"))
                        {
                            description = "Sup Remark is required.";
                            isValid = false;
                        }
                    }
                    else if (entry.ClassId.Contains("remark"))
                    {
                        if (string.IsNullOrEmpty(entry.Text) && entry.Placeholder.Contains("Required"))
                        {
                            description = "Remark is required.";
                            isValid = false;
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Range check for the hour and minute boxes. A box whose ClassId contains txtMin allows up
        /// to 59, any other up to 23. So 23 stays in an hour box and 24 is cleared, while 60 is
        /// cleared in a minute box.
        /// </summary>
        public void Validate(Entry entry)
        {
            var unit = entry.ClassId.Contains("txtMin") ? 60 : 24;
            var input = entry.Text.ToDoubleNull();

            // 0 and 0. are left in place, even though the check below would otherwise clear a zero
            // value.
            if (entry.Text == "0" || entry.Text == "0.") return;

            // Text that is not a number, or that is a number equal to zero such as 00, is cleared.
            if (input == null || entry.Text.ToDoubleNull() == 0)
            {
                entry.Text = string.Empty;
                return;
            }

            // Whole numbers at or past the limit are cleared; text containing a decimal point
            // skips this check.
            if (entry.Text.ToInt() >= unit && !entry.Text.Contains("."))
                entry.Text = string.Empty;
        }

        /// <summary>
        /// Rebuilds slDetails from the column list the service returns: a caption plus a value
        /// label or entry per column, each followed by a divider line. Along the way it works out
        /// which buttons to add at the top of stackBody. It must run after InitControls, since it
        /// branches on IsHoursDuration.
        /// </summary>
        public async Task BindControls()
        {
            var prm = new OtReqParam();
            prm.Query.Id = _otreq.Id;

            var otreq = await GetControls(prm);

            // For a new record, the returned columns are filled in from _otreq before any control
            // is built from them.
            if (_newRecord) AssignNew(otreq);

            // Cleared so that the children are exactly those built below, which CheckValidate and
            // GetAdjust walk.
            slDetails.Children.Clear();

            var isEdit = false; //determines the control userage edit entry box
            var isTimingEditable = false; //determines Submit button
            var isStatusAllowEdit = false; //determines Submit button, Approve & Reject button
            var isDisabled = false; //determine control to disabled 

            // The lower-cased Text becomes part of each control's ClassId. Later substring
            // searches such as timein, remark or supremark therefore depend on the column's
            // display text, not on its Column code.
            foreach (var itm in otreq.Columns)
            {
                var column = itm.Column.ToUpper();
                var text = itm.Text.ToLower();
                var value = itm.Value.ToTrim();

                // In hours-duration mode, the time-in/out columns are hidden and each "_HRS"
                // column gets separate hour and minute boxes: the decimal hours are split into
                // whole hours and the remaining minutes (1.5 gives 1 and 30), laid out side by side.
                if (IsHoursDuration)
                {
                    // In this mode, TIMEIN and TIMEOUT get no controls at all.
                    if (column == "TIMEIN" || column == "TIMEOUT")
                    {
                        continue;
                    }
                    if (column.Contains("_HRS"))
                    {
                        var hoursLabel = new Label
                        {
                            ClassId = "lbl" + text,
                            Text = itm.Text.Trim() + (itm.Mandatory ? "*" : ""),
                            Style = Application.Current.Resources["entryLabel"] as Style
                        };

                        // The decimal value is converted to whole minutes, rounded: 2.25 gives
                        // 135, so the boxes show 2 and 15. A value that is not a number leaves
                        // minutes null, and a null int? prints as an empty string, so both boxes
                        // start blank.
                        var minutes = itm.Value.ToTrim().ToDoubleNull() is double hrs ? (int)Math.Round(hrs * 60) : (int?)null;
                        var txtHour = new Entry
                        {
                            ClassId = "txtHour" + text,
                            Text = (minutes / 60).ToString(),
                            IsEnabled = !itm.Disabled,
                            WidthRequest = 50
                        };

                        // Each box takes at most two characters and is range-checked through
                        // OnEntryTextChanged and Validate.
                        txtHour.Behaviors.Add(new Solution.Mobile.App.Behaviors.EntryValidator { MaxLength = 2 });
                        txtHour.TextChanged += OnEntryTextChanged;

                        var txtMin = new Entry
                        {
                            ClassId = "txtMin" + text,
                            Text = (minutes % 60).ToString(),
                            IsEnabled = !itm.Disabled,
                            WidthRequest = 50
                        };

                        txtMin.Behaviors.Add(new Solution.Mobile.App.Behaviors.EntryValidator { MaxLength = 2 });
                        txtMin.TextChanged += OnEntryTextChanged;

                        if (isDisabled)
                        {
                            txtHour.IsEnabled = false;
                            txtMin.IsEnabled = false;
                        }

                        slDetails.Children.Add(hoursLabel);
                        
                        // The row's ClassId is the column code, such as REQ_HRS. GetAdjust
                        // identifies the row by this value and reads the hour box as child 0 and
                        // the minute box as child 1, so the order of the two Adds below matters.
                        var horitonzal = new StackLayout
                        {
                            ClassId = column,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        
                        horitonzal.Children.Add(txtHour);
                        horitonzal.Children.Add(txtMin);
                        
                        slDetails.Children.Add(horitonzal);
                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }
                }

                // The ID column is never displayed.
                if (column == "ID")
                {
                    continue;
                }

                var label = new Label
                {
                    ClassId = "lbl" + text,
                    Text = itm.Text.Trim() + (itm.Mandatory ? "*" : ""),
                    Style = Application.Current.Resources["entryLabel"] as Style
                };

                var lblValue = new Label
                {
                    ClassId = "lblValue" + text,
                    Text = itm.Value.ToTrim(),
                    Style = Application.Current.Resources["entryValue"] as Style
                };

                // Editable and Disabled of the current column decide below whether it gets an
                // entry or a read-only label.
                isEdit = itm.Editable;
                isDisabled = itm.Disabled;

                // Status may arrive as a one-letter code or as a full word. Only pending, rejected
                // or blank allows editing: P or Rejected sets isStatusAllowEdit, while any other
                // value leaves it false. A one-letter code is shown through
                // Resource.ApprovalStatusText.
                if (column == "STATUS")
                {
                    if (itm.Value.Length == 1)
                    {
                        var status = new string[] { "P", "R", "" }; //pending, Rejected, Blank
                        if (status.Contains(itm.Value)) isStatusAllowEdit = true;
                    }
                    else
                    {
                        var status = new string[] { "Pending", "Rejected", "" };
                        if (status.Contains(itm.Value)) isStatusAllowEdit = true;
                    }

                    lblValue.Text =
                        itm.Value.Length == 1 ?
                         Resource.ApprovalStatusText[itm.Value].ToTrim()
                        : itm.Value.ToTrim();
                }

                // Editable time columns become an entry of at most 8 characters, enough for
                // hh:mm:ss, and mark timing as editable so Submit may be offered. Non-editable
                // ones fall through to a plain value label, which GetAdjust still reads.
                if (column == "TIMEIN" || column == "TIMEOUT")
                {
                    if (isEdit)
                    {
                        isTimingEditable = true;
                        var txtValue = new Entry
                        {
                            ClassId = "txtValue" + text,
                            Text = itm.Value.ToTrim(),
                            IsEnabled = !itm.Disabled
                        };

                        if (isDisabled) txtValue.IsEnabled = false;

                        var behaviour = new Solution.Mobile.App.Behaviors.EntryValidator { MaxLength = 8 };

                        txtValue.Behaviors.Add(behaviour);

                        txtValue.TextChanged += OnEntryTextChanged;

                        slDetails.Children.Add(label);
                        slDetails.Children.Add(txtValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }
                }

                // Editable remarks become an entry whose ClassId drops underscores and spaces from
                // the text, so Sup Remark gives txtValuesupremark, the form CheckValidate and
                // GetAdjust look for. A mandatory column gets the Required placeholder that
                // CheckValidate relies on. Non-editable remarks fall through to a scrolling label
                // further down.
                if (column == "REMARK" || column == "SUP_REMARK")
                {
                    if (isEdit)
                    {
                        var classId = "txtValue" + text.Replace("_", "").Replace(" ", "");
                        var txt = itm.Value.ToTrim();
                        var isEnabled = itm.Editable;
                        var placeholder = itm.Mandatory ? "Required" : "";

                        var txtValue = new Entry
                        {
                            ClassId = classId,
                            Text = txt,
                            IsEnabled = isEnabled,
                            Placeholder = placeholder
                        };

                        if (isDisabled) txtValue.IsEnabled = false;

                        txtValue.Behaviors.Add(
                            new Solution.Mobile.App.Behaviors.EntryValidator { MaxLength = 100 });

                        slDetails.Children.Add(label);
                        slDetails.Children.Add(txtValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });

                        continue;
                    }
                }

                // Columns whose upper-cased code contains LT, UT, WK, NM or OT are laid out the
                // same way: the caption in a horizontal row from GetStackIcon, then the value
                // label. These are substring checks, so any code containing one of these pairs
                // takes this path.
                if (!column.Contains("TIMEIN") && !column.Contains("TIMEOUT"))
                {
                    if (column.Contains("LT"))
                    {
                        var stackIcon = GetStackIcon();
                        stackIcon.Children.Add(label);

                        slDetails.Children.Add(stackIcon);
                        slDetails.Children.Add(lblValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }

                    if (column.Contains("UT"))
                    {
                        var stackIcon = GetStackIcon();
                        stackIcon.Children.Add(label);

                        slDetails.Children.Add(stackIcon);
                        slDetails.Children.Add(lblValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }

                    if (column.Contains("WK"))
                    {
                        var stackIcon = GetStackIcon();
                        stackIcon.Children.Add(label);

                        slDetails.Children.Add(stackIcon);
                        slDetails.Children.Add(lblValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }

                    if (column.Contains("NM"))
                    {
                        var stackIcon = GetStackIcon();
                        stackIcon.Children.Add(label);

                        slDetails.Children.Add(stackIcon);
                        slDetails.Children.Add(lblValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }

                    if (column.Contains("OT"))
                    {

                        var stackIcon = GetStackIcon();
                        stackIcon.Children.Add(label);

                        slDetails.Children.Add(stackIcon);
                        slDetails.Children.Add(lblValue);

                        slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
                        continue;
                    }
                }
                // Read-only remarks go in a horizontal ScrollView, so long text can be scrolled
                // sideways.
                if (column == "REMARK" || column == "SUP_REMARK")
                {
                    var scrollview = new ScrollView
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        Orientation = ScrollOrientation.Horizontal,
                        Content = lblValue
                    };
                    slDetails.Children.Add(label);
                    slDetails.Children.Add(scrollview);
                }
                else
                {
                    // All other columns, including read-only time in/out, get a caption and a
                    // value label.
                    slDetails.Children.Add(label);
                    slDetails.Children.Add(lblValue);
                }

                slDetails.Children.Add(new BoxView { Style = Application.Current.Resources["boxLine"] as Style });
            }

            // A supervisor qualifies only when the record's current approver is the signed-in
            // employee and the status allows editing.
            var isValidSup = (BaseApp.SignIn.Current.Role == "sup" && _otreq.CurrentApprover == BaseApp.SignIn.EmpNo) & isStatusAllowEdit;

            // && binds tighter than ||, so an hr user gets Approve and Reject on any existing
            // record, whatever its status. Otherwise, entry or hr users get Submit when the status
            // allows editing and at least one time column was editable.
            if (isValidSup || BaseApp.SignIn.Current.Role == "hr" && !_newRecord)
            {
                // Buttons go into stackBody rather than slDetails, so they are not among the
                // children that CheckValidate and GetAdjust walk.
                var stackButton = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var btnApprove = new Button { Text = "APPROVE" };
                btnApprove.Clicked += btnApprove_Clicked;
                btnApprove.Style = Application.Current.Resources["buttonApprove"] as Style;
                stackButton.Children.Add(btnApprove);

                var btnReject = new Button { Text = "REJECT" };
                btnReject.Clicked += btnReject_Clicked;
                btnReject.Style = Application.Current.Resources["buttonReject"] as Style;
                stackButton.Children.Add(btnReject);

                //add button control
                stackBody.Children.Insert(0, stackButton);
            }
            else if ((BaseApp.SignIn.Current.Role == "entry" || BaseApp.SignIn.Current.Role == "hr") &
                     isStatusAllowEdit & isTimingEditable)
            {
                var btnSubmit = new Button { Text = "Submit" };
                btnSubmit.Clicked += BtnSubmit_Clicked;
                stackBody.Children.Insert(0, btnSubmit);

                // Each button is inserted at index 0, so Withdraw, added after Submit, ends up
                // above it.
                if (!_newRecord)
                {
                    var btnWithdraw = new Button { Text = "Withdraw" };
                    btnWithdraw.Clicked += BtnWithdraw_Clicked;
                    stackBody.Children.Insert(0, btnWithdraw);
                }
            }
        }

        /// <summary>
        /// Withdraws this record through the inherited OnAction with a one-Id request, then raises
        /// Succeeded and closes the page.
        /// </summary>
        private async void BtnWithdraw_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            var ids = new List<int> { _otreq.Id.ToInt() };

            var request = new ActionRequest { Ids = ids, Action = "Withdraw" };

            await OnAction(request);

            OnSucceeded(_otreq);

            await Navigation.PopAsync();

            IsLoading = false;
        }

        /// <summary>
        /// Same flow as approve: CheckValidate first, then Save. The alert path clears the loading
        /// flag itself before returning.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            string description = "";

            var result = CheckValidate(ref description);

            if (result)
                await Save();
            else
            {
                await DisplayAlert("Alert", $"{description}", "OK");
                IsLoading = false;
                return;
            }


            IsLoading = false;
        }

        /// <summary>
        /// Builds the horizontal, vertically centred row that holds a column caption. It has no
        /// ClassId, which is how GetAdjust tells it apart from an hour and minute row.
        /// </summary>
        private StackLayout GetStackIcon()
        {
            var stackIcon = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            return stackIcon;
        }

        /// <summary>
        /// Returns an image with its height and minimum height both requested at 20 for the given
        /// source.
        /// </summary>
        private Image GetImage(ImageSource source)
        {
            var img = new Image();
            img.MinimumHeightRequest = 20;
            img.HeightRequest = 20;
            img.Source = source;
            return img;
        }

        /// <summary>
        /// Collects the form values with GetAdjust, then adds the record key (Id, EmpNo, Date), the
        /// shift, the auth token and the current sign-in. A new record is posted to Insert and an
        /// existing one to Adjust; both return the same response type.
        /// </summary>
        public async Task<AdjustOtReqResponse> Adjust()
        {
            var adjust = GetAdjust();

            adjust.AdjustOtReqItem.Id = _otreq.Id;

            adjust.AuthToken = BaseApp.AuthToken;
            adjust.Current = BaseApp.SignIn.Current;
            adjust.AdjustOtReqItem.EmpNo = _otreq.EmpNo;
            adjust.AdjustOtReqItem.Date = _otreq.Date;
            adjust.Shift = _otreq.Shift;

            if (_newRecord) return await DoInsert(adjust);

            return await DoAdjust(adjust);
        }

        /// <summary>
        /// Builds the same payload as Adjust but always posts it to AdjustApprove, so the values on
        /// the form go with the approval.
        /// </summary>
        public async Task<AdjustOtReqResponse> AdjustApprove()
        {
            var adjust = GetAdjust();

            adjust.AdjustOtReqItem.Id = _otreq.Id;

            adjust.AuthToken = BaseApp.AuthToken;
            adjust.Current = BaseApp.SignIn.Current;
            adjust.AdjustOtReqItem.EmpNo = _otreq.EmpNo;
            adjust.AdjustOtReqItem.Date = _otreq.Date;
            adjust.Shift = _otreq.Shift;

            return await DoAdjustApprove(adjust);
        }

        /// <summary>
        /// This function performs the following: 
        /// -- Call AdjustApprove api
        /// </summary>
        public async Task OnApprove()
        {
            // Succeeded is raised before the confirmation alert is shown, and the page pops after
            // the alert is dismissed. Service failures and exceptions only show an alert and keep
            // the page open.
            try
            {
                var result = await AdjustApprove();

                if (!result.Result.Success)
                {
                    await DisplayAlert("Alert", result.Result.Message, "OK");
                }
                else
                {
                    OnSucceeded(_otreq);
                    await DisplayAlert("Alert", "Record approved.", "OK");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Posts the form through Adjust first. Only when that succeeds does it send the given
        /// action request, raise Succeeded and pop the page.
        /// </summary>
        public async Task OnReject(ActionRequest request)
        {
            try
            {
                var result = await Adjust();

                if (!result.Result.Success)
                {
                    await DisplayAlert("Alert", result.Result.Message, "OK");
                }
                else
                {
                    await OnAction(request);

                    OnSucceeded(_otreq);

                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Reads the current form back into an AdjustOtReqRequest by walking the children directly
        /// under slDetails. Fields are found by ClassId substrings: entries for editable times and
        /// remarks, labels for read-only times, and StackLayouts that carry a ClassId for hour and
        /// minute rows. Id, EmpNo, Date and the request envelope are added afterwards by Adjust and
        /// AdjustApprove.
        /// </summary>
        private AdjustOtReqRequest GetAdjust()
        {
            var itm =
                new AdjustOtReqRequest
                {
                    AdjustOtReqItem = new AdjustOtReqItem()
                };

            foreach (var control in slDetails.Children)
            {
                if (control is Entry entryCheck)
                {
                    // A time is taken only when it parses and is not zero, and empty text sends
                    // null. Text that is filled in but parses to zero or not at all matches no
                    // branch, so that field keeps whatever the new AdjustOtReqItem holds.
                    if ((entryCheck.ClassId.ToLower().Contains("timein") ||
                         entryCheck.ClassId.ToLower().Contains("timeout")) &&
                        !string.IsNullOrEmpty(entryCheck.Text) &&
                        entryCheck.Text.ToTimeNull() != null && entryCheck.Text.ToTimeNull() != TimeSpan.Zero)
                    {
                        if (entryCheck.ClassId.Contains("timein"))
                            itm.AdjustOtReqItem.TimeIn = entryCheck.Text.ToTimeNull();
                        else if (entryCheck.ClassId.Contains("timeout"))
                            itm.AdjustOtReqItem.TimeOut = entryCheck.Text.ToTimeNull();
                    }
                    else if (entryCheck.ClassId.Contains("timein") && string.IsNullOrEmpty(entryCheck.Text))
                    {
                        itm.AdjustOtReqItem.TimeIn = null;
                    }
                    else if (entryCheck.ClassId.Contains("timeout") && string.IsNullOrEmpty(entryCheck.Text))
                    {
                        itm.AdjustOtReqItem.TimeOut = null;
                    }

                    else if (entryCheck.ClassId.Contains("supremark"))
                    {
                        // Remarks are sent only when filled in; an empty remark leaves the field
                        // unset instead of sending an empty string.
                        if (!string.IsNullOrEmpty(entryCheck.Text)) itm.AdjustOtReqItem.SupRemark = entryCheck.Text;
                    }
                    else if (entryCheck.ClassId.Contains("remark"))
                    {
                        if (!string.IsNullOrEmpty(entryCheck.Text)) itm.AdjustOtReqItem.Remark = entryCheck.Text;
                    }
                }
                else if (control is Label labelCheck)
                {
                    // Read-only times shown as value labels are read the same way as entries, so a
                    // time the user cannot edit still goes back to the service.
                    if ((labelCheck.ClassId.ToLower().Contains("timein") ||
                         labelCheck.ClassId.ToLower().Contains("timeout")) &&
                        !string.IsNullOrEmpty(labelCheck.Text) &&
                        labelCheck.Text.ToTimeNull() != null && labelCheck.Text.ToTimeNull() != TimeSpan.Zero)
                    {
                        if (labelCheck.ClassId.Contains("timein"))
                            itm.AdjustOtReqItem.TimeIn = labelCheck.Text.ToTimeNull();
                        else if (labelCheck.ClassId.Contains("timeout"))
                            itm.AdjustOtReqItem.TimeOut = labelCheck.Text.ToTimeNull();
                    }
                    else if (labelCheck.ClassId.Contains("timein") && string.IsNullOrEmpty(labelCheck.Text))
                    {
                        itm.AdjustOtReqItem.TimeIn = null;
                    }
                    else if (labelCheck.ClassId.Contains("timeout") && string.IsNullOrEmpty(labelCheck.Text))
                    {
                        itm.AdjustOtReqItem.TimeOut = null;
                    }
                }
                else if (control is StackLayout durationBoxes && durationBoxes.ClassId != null)
                {
                    // Hours-duration mode: a column's hour and minute boxes go back as decimal
                    // hours (1 and 30 give 1.5), and two empty boxes send null.
                    var hour = ((Entry)durationBoxes.Children[0]).Text;
                    // With hour 0 and minute 45, the sum is 0 + 45 / 60.0 = 0.75; dividing by 60.0
                    // keeps the fraction that integer division would drop. Only REQ_HRS and BK_HRS
                    // rows are mapped; any other tagged row is read and ignored.
                    var min = ((Entry)durationBoxes.Children[1]).Text;
                    double? hours = string.IsNullOrEmpty(hour + min) ? (double?)null : hour.ToInt() + min.ToInt() / 60.0;
                    if (durationBoxes.ClassId == "REQ_HRS") itm.AdjustOtReqItem.ReqHrs = hours;
                    else if (durationBoxes.ClassId == "BK_HRS") itm.AdjustOtReqItem.BreakHrs = hours;
                }
            }

            return itm;
        }

        /// <summary>
        /// Listeners receive the employee number as the sender when the previous page type is named
        /// TimeSheet, and the record date otherwise.
        /// </summary>
        private void OnSucceeded(OtReqItem itm)
        {
            if (PreviousPage.Name.Equals("TimeSheet"))
                Succeeded?.Invoke(itm.EmpNo, EventArgs.Empty);
            else
                Succeeded?.Invoke(itm.Date, EventArgs.Empty);
        }

        #endregion

        #region Control Event

        /// <summary>
        /// Overwrites the column values of a new-record response in place from _otreq, so
        /// BindControls shows the date, work group, shift, employee and shift times of the record
        /// passed in. DATE, WORKGROUP, SHIFT and EMP_NO must match exactly; the rest match any code
        /// containing SHIFT_IN, SHIFT_OUT or EMP_NAME. The date is written day first as dd/MM/yyyy.
        /// </summary>
        public void AssignNew(OtReqDetailsResponse response)
        {
            foreach (var entry in response.Columns)
            {
                if (entry.Column == "DATE")
                    entry.Value = _otreq.Date.ToDate().Value.ToString("dd/MM/yyyy");
                else if (entry.Column == "WORKGROUP") entry.Value = _otreq.WorkGroup;
                else if (entry.Column == "SHIFT") entry.Value = _otreq.ShiftCode;
                else if (entry.Column == "EMP_NO") entry.Value = _otreq.EmpNo;
                else if (entry.Column.Contains("SHIFT_IN")) entry.Value = _otreq.Shift.TimeIn.ToString();
                else if (entry.Column.Contains("SHIFT_OUT")) entry.Value = _otreq.Shift.TimeOut.ToString();
                else if (entry.Column.Contains("EMP_NAME")) entry.Value = _otreq.EmpName;
            }
        }

        /// <summary>
        /// This function performs the following:
        /// -- Call the Adjust api
        /// -- Trigger the succeeded event
        /// -- Close the page
        /// </summary>
        public async Task Save()
        {
            // Succeeded is raised before the Record submitted alert and the page pops after it. On
            // failure the message is shown and the page stays open with the entered values.
            try
            {
                var result = await Adjust();

                if (!result.Result.Success)
                {
                    await DisplayAlert("Alert", result.Result.Message, "OK");
                }
                else
                {
                    OnSucceeded(_otreq);
                    await DisplayAlert("Alert", "Record submitted.", "OK");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
        #endregion

        #region RestAPI Connection

        /// <summary>
        /// Posts the request to the OtReq service's Adjust action. The JSON text is first parsed
        /// into a Json.NET token, then converted to the response type by calling ToObject through
        /// dynamic dispatch.
        /// </summary>
        private async Task<AdjustOtReqResponse> DoAdjust(AdjustOtReqRequest request)
        {
            var json = await BaseService.GetContent("OtReq", "Adjust", request);
            object obj = JsonConvert.DeserializeObject(json);
            AdjustOtReqResponse response = ((dynamic)obj).ToObject<AdjustOtReqResponse>();
            return response;
        }

        /// <summary>
        /// Same as DoAdjust but posted to Insert; Adjust calls it only for new records.
        /// </summary>
        private async Task<AdjustOtReqResponse> DoInsert(AdjustOtReqRequest request)
        {
            var json = await BaseService.GetContent("OtReq", "Insert", request);
            object obj = JsonConvert.DeserializeObject(json);
            AdjustOtReqResponse response = ((dynamic)obj).ToObject<AdjustOtReqResponse>();
            return response;
        }

        /// <summary>
        /// Same as DoAdjust but posted to AdjustApprove.
        /// </summary>
        private async Task<AdjustOtReqResponse> DoAdjustApprove(AdjustOtReqRequest request)
        {
            var json = await BaseService.GetContent("OtReq", "AdjustApprove", request);
            object obj = JsonConvert.DeserializeObject(json);
            AdjustOtReqResponse response = ((dynamic)obj).ToObject<AdjustOtReqResponse>();
            return response;
        }

        /// <summary>
        /// Loads the column list for the form, with the parameters holding the record Id. A new
        /// record uses GetNew and an existing one uses GetDetails.
        /// </summary>
        private async Task<OtReqDetailsResponse> GetControls(OtReqParam prm)
        {
            var request =
                new OtReqRequest
                {
                    AuthToken = BaseApp.AuthToken,
                    Current = BaseApp.SignIn.Current,
                    OtReqParam = prm
                };

            var method = "";
            if (_newRecord)
            {
                method = "GetNew";
            }
            else
            {
                method = "GetDetails";
            }

            var json = await BaseService.GetContent("OtReq", method, request);
            object obj = JsonConvert.DeserializeObject(json);
            var response = ((dynamic)obj).ToObject<OtReqDetailsResponse>();
            return response;
        }

        /// <summary>
        /// Fetches a code list from the Code service's GetCode action with the given parameters,
        /// using the same parse-then-convert steps as the other calls.
        /// </summary>
        private async Task<CodeResponse> GetCodes(CodeParam prm)
        {
            var request =
                new CodeRequest
                {
                    AuthToken = BaseApp.AuthToken,
                    Current = BaseApp.SignIn.Current,
                    CodeParam = prm
                };

            var json = await BaseService.GetContent("Code", "GetCode", request);
            object obj = JsonConvert.DeserializeObject(json);
            var response = ((dynamic)obj).ToObject<CodeResponse>();
            return response;
        }

        /// <summary>
        /// Loads the OtReq page settings, sending the screen size along with the auth data.
        /// InitControls reads HoursDuration from the Token of the response.
        /// </summary>
        private async Task<PageResponse> GetOtReqPage()
        {
            var request =
                new OtReqRequest
                {
                    AuthToken = BaseApp.AuthToken,
                    Current = BaseApp.SignIn.Current,
                    ScreenHeight = Mobile.App.App.ScreenHeight,
                    ScreenWidth = Mobile.App.App.ScreenWidth
                };

            var json = await BaseService.GetContent("TimeSheetPage", "GetOtReq", request);
            object obj = JsonConvert.DeserializeObject(json);
            var response = ((dynamic)obj).ToObject<PageResponse>() as PageResponse;
            return response;
        }

        #endregion

    }
}
