/*
 * Shows one time-sheet record as controls built at runtime from the column list the server
 * returns, lets the user edit timings, shift, remarks and the attachment, and sends the changes
 * back to the TimeSheet service. OnAppearing reads the page token and, on the first appearance
 * only, BindControls fills slDetails and puts role-dependent buttons at the top of stackBody.
 * Every later step finds its controls again by ClassId substrings in slDetails. The ids given in
 * BindControls are therefore what CheckValidate, GetAdjust and the attachment handlers rely on.
 * Save, approve and reject post their requests and report success through the Succeeded event
 * before the page is popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.Behaviors;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Record : TimeSheetContentPage
    {
        /// <summary>
        /// Record the page was opened for. Its Id keys the GetDetails and Adjust calls, EmpNo keys
        /// the page token and upload, and Date feeds the journal page and Succeeded. Edits on
        /// screen are never copied back into it, so it keeps the values it was constructed with.
        /// </summary>
        private TimeSheetItem _timesheet;
        /// <summary>
        /// Filled from the page token's FilePick entry on each appearance; the value "1" makes
        /// BtnUpload_Clicked open Upload2 instead of Upload. It stays null if the token request
        /// fails before any value was read.
        /// </summary>
        private string _filePick { get; set; }

        /// <summary>
        /// Raised by OnSucceeded after a save, approve or reject; the sender is either the employee
        /// number or the record date, depending on the previous page, so subscribers must cast
        /// accordingly.
        /// </summary>
        public event EventHandler Succeeded;

        /// <summary>
        /// Setting OnFirstLoad makes only the first OnAppearing build the controls, so returning
        /// from the upload, reason or journal pages keeps the user's unsaved edits and the
        /// attachment label.
        /// </summary>
        public Record(TimeSheetItem timesheet, Type page, bool newRecord = false)
        {
            InitializeComponent();
            _timesheet = timesheet;
            PreviousPage = page;
            OnFirstLoad = true;
        }

        /// <summary>
        /// Runs every time the page is shown, so the token and _filePick are refreshed even on
        /// later appearances. A failed token request only shows its message; the controls are still
        /// built on the first appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            PageResponse response = await GetTimeSheetPageToken(_timesheet.EmpNo);
            if (response.Result.Success == false)
                await DisplayAlert("Alert", response.Result.Message, "OK");
            else
            {
                // The token value is copied only when the entry is present; otherwise _filePick
                // keeps whatever it held before.
                if (response.Token["FilePick"] != null)
                    _filePick = response.Token["FilePick"].ToTrim();
            }
           
          
            // BindControls must not run twice: it clears slDetails but inserts into stackBody
            // without clearing it, so a second run would stack duplicate buttons.
            if (OnFirstLoad)
            {
                await BindControls();
                OnFirstLoad = false;
            }
        }

        /// <summary>
        /// Validation runs before any request; if a required remark is empty, nothing is sent. Save
        /// catches its own exceptions, so IsLoading is always reset on both paths.
        /// </summary>
        async void btnSave_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // Only remark entries whose placeholder says Required are checked; timing values are
            // not validated here.
            var result = CheckValidate();
            if (result)
                await Save();
            else
            {
                await DisplayAlert("Alert", "Remark is required.", "OK");
                IsLoading = false; return;
            }
            IsLoading = false;
        }

        /// <summary>
        /// Opens a reason page for this single record id. Unlike approve, no Adjust is sent, so
        /// edits made on this page are not saved by a rejection.
        /// </summary>
        async void btnReject_Clicked(object sender, EventArgs e)
        {
            Reason page = new Reason("Reject", new List<int> { _timesheet.Id.Value });
            page.OnAction += async (s, re) =>
            {
                IsLoading = true;
                // The reason page raises OnAction with the ActionRequest it built as the sender,
                // which is passed on unchanged.
                await OnAction((ActionRequest)s);
                IsLoading = false;
                // A page pop follows only when this page was opened from View or View2; from other
                // callers the navigation stack is left as it is.
                if (PreviousPage != null && (PreviousPage == typeof(View) || PreviousPage == typeof(View2)))
                {
                    await Navigation.PopAsync();
                }
            };
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// Same required-remark check as Save; OnApprove then saves the edits before approving, so
        /// a supervisor's remark is stored together with the approval.
        /// </summary>
        async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            var result = CheckValidate();
            if (result)
                await OnApprove();
            else
            {
                await DisplayAlert("Alert", "Remark is required.", "OK");
                IsLoading = false; return;
            }
            IsLoading = false;
        }

        async void btnViewJournal_Clicked(object sender, EventArgs e)
        {
            // The journal page is keyed by employee and record date, listing all timings for that
            // day rather than only this record's.
            JournalItem itm = new JournalItem { EmpNo = _timesheet.EmpNo, DateTime = _timesheet.Date };
            ViewJournal2 page = new ViewJournal2(itm);
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// Attached in BindControls only to editable time-in and time-out entries, where it masks
        /// typing into HH:mm or HH:mm:ss. Each assignment to entry.Text raises TextChanged again,
        /// so the rewritten text goes through these checks once more, and the rest of this run
        /// already sees the new text.
        /// </summary>
        public async void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = sender as Entry;
            if ((entry.ClassId.Contains("timein") || entry.ClassId.Contains("timeout")) && !string.IsNullOrEmpty(entry.Text))
            {
                // A typed colon clears the entry; colons are only inserted by the code below, so
                // the user enters digits only.
                if (e.NewTextValue.Substring(e.NewTextValue.Length - 1, 1).Equals(":"))
                    entry.Text = string.Empty;

                // Two digits form the hour, so "25" is cleared at once while "23" is kept.
                if (entry.Text.Length == 2)
                    if (entry.Text.ToInt() >= 24)
                        entry.Text = string.Empty;

                // Text whose digits total zero is cleared unless they are exactly one to three
                // zeros. For example, "00:0" strips to "000" and is kept, but "00:00" strips to
                // "0000" and is cleared; GetAdjust never sends a zero time either.
                if (entry.Text.Replace(":", "").ToInt() == 0)
                {
                    string replaced = entry.Text.Replace(":", "");
                    bool isInvalidZero = replaced.ToTrim() != "0" && replaced.ToTrim() != "00" && replaced.ToTrim() != "000";
                    if (isInvalidZero)
                        entry.Text = string.Empty;
                }

                // Auto-inserts separators: "123" becomes "12:3", and with exactly one colon
                // already present, "12:345" (length 6) becomes "12:34:5". Split(':').Length - 1
                // counts the colons.
                if (entry.Text.Contains(":") == false && entry.Text.Length == 3)
                    entry.Text = entry.Text.Insert(2, ":");
                else if (entry.Text.Split(':').Length - 1 == 1 && entry.Text.Length == 6)
                    entry.Text = entry.Text.Insert(5, ":");

                // Length 5 or 8 with a colon means a complete "HH:mm" or "HH:mm:ss". The first
                // part must be below 24 and every later part below 60; "12:75" fails on the
                // minutes and the whole entry is cleared.
                if (entry.Text.Contains(":") && (entry.Text.Length == 5 || entry.Text.Length == 8))
                {
                    var timings = entry.Text.Split(':');
                    // Position counter: 0 marks the hour part and any later value marks minutes or
                    // seconds.
                    int count = default(int);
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
                if (entry.ClassId.Contains("timein") && !string.IsNullOrEmpty(entry.Text) && (entry.Text.ToTimeNull() == TimeSpan.Zero))
                {
                    await DisplayAlert("Alert", "Invalid Format Timing In.", "OK");
                    return;
                }

                if (entry.ClassId.Contains("timeout") && !string.IsNullOrEmpty(entry.Text) && (entry.Text.ToTimeNull() == TimeSpan.Zero))
                {
                    await DisplayAlert("Alert", "Invalid Format Timing Out.", "OK");
                    return;
                }
            }
            
        }

        /// <summary>
        /// Scans only the direct children of slDetails. Remark fields become Entries only when
        /// editable, and read-only ones are Labels, so they never fail validation. A field counts
        /// as required through the placeholder text BindControls gives mandatory remarks. Any empty
        /// required remark makes the result false.
        /// </summary>
        public bool CheckValidate()
        {

            bool success = true;
            foreach (var control in slDetails.Children)
            {
                if (control is Entry)
                {
                    Entry entry = control as Entry;
                    // ClassIds end in the lowercased display text with spaces and underscores
                    // removed, so a "Sup Remark" field becomes "txtValuesupremark"; it also
                    // contains "remark", which is why it is matched first.
                    if (entry.ClassId.Contains("supremark"))
                    {
                        if (string.IsNullOrEmpty(entry.Text) && entry.Placeholder.Contains("Required"))
                            success = false;
                    }
                    else if (entry.ClassId.Contains("remark"))
                    {
                        if (string.IsNullOrEmpty(entry.Text) && entry.Placeholder.Contains("Required"))
                            success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Requests the detail columns for this record, then adds a caption and a value control to
        /// slDetails for each column, in server order. Editable timings, shift and remarks become
        /// input controls; the file column gets upload or delete buttons; everything else becomes
        /// read-only labels. Afterwards the action buttons allowed for the signed-in role are
        /// inserted into stackBody.
        /// </summary>
        public async Task BindControls()
        {
            TimeSheetParam prm = new TimeSheetParam();
            prm.Query.Id = _timesheet.Id;
            TimeSheetDetailsResponse timesheet = await GetControls(prm);
            // Keeps slDetails limited to the fields of this record, because every later ClassId
            // lookup walks all of its children.
            slDetails.Children.Clear();

            // isEdit is overwritten for every column. The other two flags collect across all
            // columns and decide after the loop whether a Save button is offered.
            bool isEdit = false;
            bool isTimingEditable = false;
            bool isStatusAllowEdit = false;
            foreach (var itm in timesheet.Columns)
            {
                // Column codes are matched in upper case. The ClassId suffix comes from the
                // display text, not the code, so renaming a caption on the server changes which
                // controls the lookups by id find.
                string column = itm.Column.ToUpper();
                string key = itm.Text.ToLower();
                string value = itm.Value.ToTrim();

                // The ID column is never displayed; the record id comes from _timesheet instead.
                if (column == "ID")
                    continue;

                Label lbl = new Label
                {
                    ClassId = "lbl" + key,
                    Text = itm.Text.Trim() + (itm.Mandatory ? "*" : ""),
                    Style = BaseApp.Resources["entryLabel"] as Style
                };

                // Built for every column but only placed when the field ends up read-only.
                Label lblValue = new Label
                {
                    ClassId = "lblValue" + key,
                    Text = itm.Value.ToTrim(),
                    Style = BaseApp.Resources["entryValue"] as Style
                };

                if (column == "STATUS")
                {
                    // An empty status, or one containing Pending or Rejected, lets the emp and
                    // entry roles edit; the status itself is still shown as a plain label further
                    // down.
                    if (string.IsNullOrEmpty(itm.Value) || itm.Value.Contains("Pending") || itm.Value.Contains("Rejected"))
                        isStatusAllowEdit = true;
                }


                isEdit = itm.Editable;
                // Editable timings get a masked Entry and skip the rest of the loop; non-editable
                // ones fall through and become plain labels.
                if (column == "TIMEIN" || column == "TIMEOUT")
                {
                    if (isEdit)
                    {
                        isTimingEditable = true;
                        Entry txtValue = new Entry
                        {
                            ClassId = "txtValue" + key,
                            Text = itm.Value.ToTrim(),
                            IsEnabled = itm.Editable,
                        };
                        EntryValidator behaviour = new EntryValidator();
                        // Eight characters fit "HH:mm:ss", the longest form OnEntryTextChanged
                        // builds.
                        behaviour.MaxLength = 8;
                        txtValue.Behaviors.Add(behaviour);
                        txtValue.TextChanged += OnEntryTextChanged;

                        slDetails.Children.Add(lbl);
                        slDetails.Children.Add(txtValue);
                        continue;
                    }
                }

                // An editable shift becomes a Picker of the shift options for the record's work
                // group. A non-editable shift falls through to a plain label.
                if (column == "ACTUAL_SHIFT")
                {
                    if (isEdit)
                    {
                        Picker ddlValue = new Picker
                        {
                            ClassId = "txtValue" + key.Replace("_", "").Replace(" ", ""),
                        };
                        var response = await GetShift(EmpNo, null, _timesheet.WorkGroup, "");
                        foreach (var option in response.Picker.Options)
                            ddlValue.Items.Add(option.Value);

                        // The stored shift is preselected only when it appears among the options;
                        // otherwise the picker starts with no selection.
                        if (ddlValue.Items.Contains(itm.Value))
                            ddlValue.SelectedItem = itm.Value;

                        slDetails.Children.Add(lbl);
                        slDetails.Children.Add(ddlValue);
                        continue;
                    }
                }

                // The file column always ends with lblFile and a divider line. Whether a Delete or
                // an UPLOAD button comes before it depends on whether a file name is already
                // stored.
                if (column == "FILE_NAME")
                {
                    string classId = "txtValue" + key.Replace("_", "").Replace(" ", "");
                    bool isEnabled = itm.Editable;
                    string placeholder = itm.Mandatory ? "Required" : "";
                    slDetails.Children.Add(lbl);

                    if (!string.IsNullOrEmpty(value))
                    {
                        // BtnImageDelete_Clicked finds and hides this button by this exact ClassId
                        // after a successful delete.
                        Button btnImageDelete = new Button { ClassId = "btnImageDelete" };
                        btnImageDelete.Clicked += BtnImageDelete_Clicked;
                        btnImageDelete.Text = "Delete ";
                        slDetails.Children.Add(btnImageDelete);
                    }
                    else
                    {
                        Button btnUpload = new Button { ClassId = "btnUpload", Text = "UPLOAD" };
                        btnUpload.Clicked += BtnUpload_Clicked;
                        slDetails.Children.Add(btnUpload);
                    }

                    // lblFile holds the current attachment name. Upload writes it, delete empties
                    // it, tapping opens it, and GetAdjust sends its text as the file, so it is
                    // added even when empty.
                    Label lblFile = new Label { ClassId = "lblFile" };
                    lblFile.SetDynamicResource(StyleProperty, "entryLabel");
                    lblFile.Text = value;
                    lblFile.TextDecorations = TextDecorations.Underline;
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += BtnImageAttach_Clicked;
                    lblFile.GestureRecognizers.Add(tapGestureRecognizer);
                    slDetails.Children.Add(lblFile);
                    slDetails.Children.Add(new BoxView { Style = BaseApp.Resources["boxLine"] as Style });
                }
                else
                {
                    // Editable remarks become 100-character Entries. The Required placeholder on
                    // mandatory ones is what CheckValidate tests.
                    if (column == "EMP_REMARK" || column == "SUP_REMARK")
                    {
                        if (isEdit)
                        {
                            Entry txtValue = new Entry
                            {
                                ClassId = "txtValue" + key.Replace("_", "").Replace(" ", ""),
                                Text = itm.Value.ToTrim(),
                                IsEnabled = itm.Editable,
                                Placeholder = itm.Mandatory ? "Required" : ""
                            };
                            txtValue.Behaviors.Add(new EntryValidator() { MaxLength = 100 });

                            slDetails.Children.Add(lbl);
                            slDetails.Children.Add(txtValue);
                            continue;
                        }
                    }

                    // Hour columns are recognised by letter pairs anywhere in the code, and the
                    // first match wins because each branch ends with continue. The time columns
                    // are excluded first because "TIMEOUT" contains "UT" and would otherwise get
                    // the undertime icon.
                    if (!column.Contains("TIMEIN") && !column.Contains("TIMEOUT"))
                    {
                        if (column.Contains("LT"))
                        {
                            // Caption and icon share one horizontal row, and the value label goes
                            // on the line below.
                            StackLayout slIcon = GetStackIcon();
                            var source = ImageSource.FromFile("hour_late.png");
                            Image image = GetImage(source);
                            slIcon.Children.Add(lbl);
                            slIcon.Children.Add(image);

                            slDetails.Children.Add(slIcon);
                            slDetails.Children.Add(lblValue);
                            continue;
                        }

                        if (column.Contains("UT"))
                        {
                            StackLayout slIcon = GetStackIcon();
                            var source = ImageSource.FromFile("hour_undertime.png");
                            Image image = GetImage(source);
                            slIcon.Children.Add(lbl);
                            slIcon.Children.Add(image);

                            slDetails.Children.Add(slIcon);
                            slDetails.Children.Add(lblValue);
                            continue;
                        }

                        if (column.Contains("WK"))
                        {
                            StackLayout slIcon = GetStackIcon();
                            var source = ImageSource.FromFile("hour_work.png");
                            Image image = GetImage(source);
                            slIcon.Children.Add(lbl);
                            slIcon.Children.Add(image);

                            slDetails.Children.Add(slIcon);
                            slDetails.Children.Add(lblValue);
                            continue;
                        }

                        if (column.Contains("NM"))
                        {
                            StackLayout slIcon = GetStackIcon();
                            var source = ImageSource.FromFile("hour_normal.png");
                            Image image = GetImage(source);
                            slIcon.Children.Add(lbl);
                            slIcon.Children.Add(image);

                            slDetails.Children.Add(slIcon);
                            slDetails.Children.Add(lblValue);
                            continue;
                        }

                        if (column.Contains("OT"))
                        {
                            StackLayout slIcon = GetStackIcon();
                            var source = ImageSource.FromFile("hour_overtime.png");
                            Image image = GetImage(source);
                            slIcon.Children.Add(lbl);
                            slIcon.Children.Add(image);

                            slDetails.Children.Add(slIcon);
                            slDetails.Children.Add(lblValue);
                            continue;
                        }
                    }

                    // Read-only remarks sit in a horizontal ScrollView so long text can be
                    // scrolled sideways.
                    if (column == "SUP_REMARK" || column == "EMP_REMARK")
                    {
                        ScrollView scrollview = new ScrollView
                        {
                            Orientation = ScrollOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Fill,
                            Content = lblValue,
                        };
                            

                        slDetails.Children.Add(lbl);
                        slDetails.Children.Add(scrollview);
                    }
                    else
                    {
                        slDetails.Children.Add(lbl);
                        slDetails.Children.Add(lblValue);
                    }
                }

               
            }

            Button btn = new Button
            {
                ClassId = "btnViewJournal",
                Text = "All Timing(s)",
                MinimumHeightRequest = 48
            };
            btn.Clicked += btnViewJournal_Clicked;
            // Each Insert at index 0 puts the new item above the earlier ones, so any action
            // buttons added next end up above this journal button.
            stackBody.Children.Insert(0, btn);

            // The emp and entry roles get Save only when the status allows edits and at least one
            // timing is editable. Sup and hr always get Approve and Reject, whatever the status;
            // any other role only gets the journal button. The non-short-circuit & gives the same
            // result as && here.
            if (BaseApp.SignIn.Current.Role == "emp" & isStatusAllowEdit & isTimingEditable)
            {
                var btnSave = new Button { Text = "Save" };
                btnSave.Clicked += btnSave_Clicked;
                stackBody.Children.Insert(0, btnSave);
            }
            else if (BaseApp.SignIn.Current.Role == "sup" || BaseApp.SignIn.Current.Role == "hr")
            {
                StackLayout stackButton = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                Button btnApprove = new Button { Text = "APPROVE" };
                btnApprove.Clicked += btnApprove_Clicked;
                btnApprove.Style = BaseApp.Resources["buttonApprove"] as Style;
                stackButton.Children.Add(btnApprove);

                Button btnReject = new Button { Text = "REJECT" };
                btnReject.Clicked += btnReject_Clicked;
                btnReject.Style = BaseApp.Resources["buttonReject"] as Style;
                stackButton.Children.Add(btnReject);

                stackBody.Children.Insert(0, stackButton);
            }
            else if (BaseApp.SignIn.Current.Role == "entry" & isStatusAllowEdit & isTimingEditable)
            {
                var btnSave = new Button { Text = "Save" };
                btnSave.Clicked += btnSave_Clicked;
                stackBody.Children.Insert(0, btnSave);
            }


        }


        /// <summary>
        /// Sends a file-delete request through the Adjust endpoint. The timing, remark and shift
        /// values come from _timesheet, not from the controls on screen, with File emptied and
        /// DeleteFile set. On success the delete button and lblFile are hidden and the label is
        /// emptied.
        /// </summary>
        async void BtnImageDelete_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            string fileName = "";
            foreach (var control in slDetails.Children)
            {
                if (control is Label)
                {
                    Label lbl = control as Label;
                    if (lbl.ClassId.ToLower().Contains("lblfile"))
                    {
                        fileName = lbl.Text.ToTrim();
                        break;
                    }
                }
            }

            AdjustRequest adjust = new AdjustRequest { AdjustItem = new AdjustItem() };
            adjust.AdjustItem.Id = _timesheet.Id;
            adjust.AdjustItem.TimeIn = _timesheet.TimeIn;
            adjust.AdjustItem.TimeOut = _timesheet.TimeOut;
            adjust.AdjustItem.EmpRemark = _timesheet.EmpRemark;
            adjust.AdjustItem.SupRemark = _timesheet.SupRemark;
            adjust.AdjustItem.ActualShift = _timesheet.ActualShift;
            adjust.AuthToken = BaseApp.AuthToken;
            adjust.Current = BaseApp.SignIn.Current;
            adjust.AdjustItem.File = "";
            adjust.AdjustItem.DeleteFile = true;
            // DoDeleteFile posts to the same endpoint as DoAdjust; the DeleteFile flag is the only
            // thing that marks the request as a deletion.
            AdjustResponse response = await DoDeleteFile(adjust);
            // On failure, the controls are left as they are and the server's message is shown.
            if (response.Result.Success)
            {
                foreach (var control in slDetails.Children)
                {
                    if (control is Button btn)
                    {
                        if (btn.ClassId.ToLower().Contains("btnimagedelete"))
                        {
                            btn.IsVisible = false;
                        }
                    }
                    else if (control is Label lbl)
                    {
                        if (lbl.ClassId.ToLower().Contains("lblfile"))
                        {
                            // Emptying the label also keeps a later Save from sending the deleted
                            // file name again through GetAdjust.
                            lbl.Text = "";
                            lbl.IsVisible = false;
                        }
                    }
                }

                IsLoading = false;
                await DisplayAlert("Alert", "File has been deleted.", "OK");
            }
            else
            {
                IsLoading = false;
                await DisplayAlert("Alert", response.Result.Message, "OK");
            }



        }

        /// <summary>
        /// Opens a Download page for the attachment named in lblFile, but only when the name
        /// contains ".zip". A name like "a.zip" opens the page, while "doc.pdf" is skipped by
        /// continue and the tap does nothing.
        /// </summary>
        void BtnImageAttach_Clicked(object sender, EventArgs e)
        {
            string fileName = "";
            foreach (var control in slDetails.Children)
            {
                if (control is Label)
                {
                    Label lbl = control as Label;
                    if (lbl.ClassId.ToLower().Contains("lblfile"))
                    {

                        if (lbl.Text.Contains(".zip") == false)
                            continue;

                        fileName = lbl.Text.ToTrim();
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(fileName))
            {
                var page = new Download(fileName, true) { Title = "Attachment" };
                Navigation.PushAsync(page);
            }
        }

        /// <summary>
        /// Opens an upload page for module "TimeSheet" keyed by the employee number, and wires its
        /// success callback to write the returned file name into lblFile. The server record only
        /// gets that name when a later Save or Approve sends GetAdjust's File value.
        /// </summary>
        void BtnUpload_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            string module = "TimeSheet";
            string code = _timesheet.EmpNo;
            Upload upload = new Upload(module, code, "") { Title = "Upload" };
            ContentPage page = upload;
            // Placeholders that are not on screen, so the callbacks below can assign them even
            // when no matching control is found; changes made to them are not visible.
            Button btnUpload = new Button();
            Button btnImageAttach = new Button();
            Label lblAttachment = new Label();

            foreach (var control in slDetails.Children)
            {
                if (control is Button btn)
                {
                    if (btn.ClassId.Contains("btnUpload"))
                        btnUpload = btn;
                    else if (btn.ClassId.Contains("btnImageAttach"))
                        btnImageAttach = btn;
                }

                if (control is Label lbl)
                {
                    if (lbl.ClassId.Contains("lblFile"))
                        lblAttachment = lbl;
                }
            }

            upload.UploadSucceeded += (s, re) =>
            {
                // The upload page passes the stored file name as the sender.
                lblAttachment.Text = (s as string);
                btnImageAttach.IsVisible = !string.IsNullOrEmpty(lblAttachment.Text);
            };

            // Only the page chosen here is pushed; when FilePick is "1", the Upload built above is
            // discarded.
            if (_filePick == "1")
            {
                Upload2 upload2 = new Upload2(module, code, "") { Title = "Upload" };
                upload2.UploadSucceeded += (s, re) =>
                {
                    lblAttachment.Text = (s as string);
                    btnImageAttach.IsVisible = !string.IsNullOrEmpty(lblAttachment.Text);
                };
                page = upload2;
            }

            IsLoading = false;
            Navigation.PushAsync(page);
        }

        /// <summary>
        /// Horizontal row used to place an hour caption next to its icon.
        /// </summary>
        private StackLayout GetStackIcon()
        {
            var slIcon = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            return slIcon;
        }

        /// <summary>
        /// Fixed 20-unit height keeps the hour icons the same size as the caption text.
        /// </summary>
        private Image GetImage(ImageSource source)
        {
            Image image = new Image
            {
                Source = source,
                MinimumHeightRequest = 20,
                HeightRequest = 20,
            };
            return image;
        }

        /// <summary>
        /// Adjust signals server rejection by throwing, so the catch shows the server's message and
        /// the page stays open with the user's edits. On success, Succeeded is raised before the
        /// confirmation and the pop.
        /// </summary>
        public async Task Save()
        {
            try
            {
                await Adjust();
                OnSucceeded(_timesheet);
                await DisplayAlert("Alert", "Record saved.", "OK");
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Builds the request from the current controls, adds the record id, auth token and
        /// signed-in user, and turns an unsuccessful response into an exception carrying the server
        /// message.
        /// </summary>
        public async Task Adjust()
        {
            AdjustRequest adjust = GetAdjust();
            adjust.AdjustItem.Id = _timesheet.Id;
            adjust.AuthToken = BaseApp.AuthToken;
            adjust.Current = BaseApp.SignIn.Current;
            AdjustResponse response = await DoAdjust(adjust);
            if (!response.Result.Success)
                throw new Exception(response.Result.Message);
        }

        /// <summary>
        /// Adjust runs first, so the approval only happens after the edits are saved. If Adjust
        /// throws, DoAction is never called and the message is shown.
        /// </summary>
        public async Task OnApprove()
        {
            try
            {
                await Adjust();
                // Approves just this record, with an empty reason text.
                await DoAction("Approve", new List<int> { _timesheet.Id.Value }, "");
                OnSucceeded(_timesheet);
                await DisplayAlert("Alert", "Record approved.", "OK");
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Runs the action request from the reason page, raises Succeeded and pops the page;
        /// exceptions raised while awaiting are shown as an alert.
        /// </summary>
        public async Task OnReject(ActionRequest request)
        {
            try
            {
                Task job = Adjust();
                await OnAction(request);
                OnSucceeded(_timesheet);
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Turns the current controls into an AdjustItem. Fields shown only as read-only labels are
        /// not read, so their AdjustItem properties stay as a fresh AdjustItem sets them.
        /// </summary>
        private AdjustRequest GetAdjust()
        {
            AdjustRequest request = new AdjustRequest { AdjustItem = new AdjustItem() };
            foreach (var control in slDetails.Children)
            {
                if (control is Entry)
                {
                    Entry entry = control as Entry;
                    if ((entry.ClassId.Contains("timein") || entry.ClassId.Contains("timeout")) && !string.IsNullOrEmpty(entry.Text))
                    {
                        // A time that converts to null or to TimeSpan.Zero is not set, so the
                        // property keeps its default.
                        if (entry.Text.ToTimeNull() != null && entry.Text.ToTimeNull() != TimeSpan.Zero)
                        {
                            if (entry.ClassId.Contains("timein"))
                                request.AdjustItem.TimeIn = entry.Text.ToTimeNull();
                            else if (entry.ClassId.Contains("timeout"))
                                request.AdjustItem.TimeOut = entry.Text.ToTimeNull();
                        }
                    }
                    else if (entry.ClassId.Contains("timein") && string.IsNullOrEmpty(entry.Text))
                    {
                        request.AdjustItem.TimeIn = null;
                    }
                    else if (entry.ClassId.Contains("timeout") && string.IsNullOrEmpty(entry.Text))
                    {
                        request.AdjustItem.TimeOut = null;
                    }
                    else if (entry.ClassId.Contains("supremark"))
                    {
                        if (!string.IsNullOrEmpty(entry.Text))
                            request.AdjustItem.SupRemark = entry.Text;
                    }
                    else if (entry.ClassId.Contains("remark"))
                    {
                        if (!string.IsNullOrEmpty(entry.Text))
                            request.AdjustItem.EmpRemark = entry.Text;
                    }
                }
                else if (control is Picker)
                {
                    Picker picker = control as Picker;
                    if (picker.ClassId.Contains("actualshift"))
                    {
                        if (!string.IsNullOrEmpty(picker.SelectedItem.ToTrim()))
                            request.AdjustItem.ActualShift = picker.SelectedItem.ToTrim();
                    }
                }
                else if (control is Label)
                {
                    Label lbl = control as Label;
                    // The file name is sent even when empty, which is the case after a delete or
                    // when nothing was uploaded.
                    if (lbl.ClassId.ToLower().Contains("lblfile"))
                    {
                        request.AdjustItem.File = lbl.Text.ToTrim();
                    }
                }

            }
            return request;
        }

        /// <summary>
        /// PreviousPage.Name is the simple type name. Only a caller of type TimeSheet receives the
        /// employee number; every other caller receives the record date.
        /// </summary>
        private void OnSucceeded(TimeSheetItem itm)
        {
            if (PreviousPage.Name.Equals("TimeSheet"))
                Succeeded?.Invoke(itm.EmpNo, EventArgs.Empty);
            else Succeeded?.Invoke(itm.Date, EventArgs.Empty);
        }

        /// <summary>
        /// GetContent returns JSON text. DeserializeObject without a type gives a JSON object that
        /// ToObject then maps onto AdjustResponse.
        /// </summary>
        private async Task<AdjustResponse> DoAdjust(AdjustRequest request)
        {
            string json = await BaseService.GetContent("TimeSheet", "Adjust", request);
            dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<AdjustResponse>();
            return response;
        }

        /// <summary>
        /// Uses the same endpoint and parsing as DoAdjust; the request's DeleteFile flag is the
        /// only difference.
        /// </summary>
        private async Task<AdjustResponse> DoDeleteFile(AdjustRequest request)
        {
            string json = await BaseService.GetContent("TimeSheet", "Adjust", request);
            dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<AdjustResponse>();
            return response;
        }

        /// <summary>
        /// Wraps the parameter with the auth token and signed-in user, calls GetDetails, and maps
        /// the JSON onto TimeSheetDetailsResponse, whose Columns drive BindControls.
        /// </summary>
        private async Task<TimeSheetDetailsResponse> GetControls(TimeSheetParam prm)
        {
            TimeSheetRequest request = new TimeSheetRequest();
            request.AuthToken = BaseApp.AuthToken;
            request.Current = BaseApp.SignIn.Current;
            request.TimeSheetParam = prm;
            string json = await BaseService.GetContent("TimeSheet", "GetDetails", request);
            dynamic obj = Newtonsoft.Json.JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<TimeSheetDetailsResponse>();
            return response;
        }
    }
}
