/*
 * Lists time sheet records for a date range, employee and status, grouped for display, and lets
 * the "sup" and "hr" roles approve or reject them one at a time by swipe or in bulk through
 * checkboxes. Every constructor goes through Init, which stores the inbox flag, an employee
 * number, the previous page type and an optional fixed date range. The first OnAppearing sets
 * control defaults, picks the employee and loads; later appearances only reload. BindData is the
 * single load path: it builds the query from StartDate/EndDate or the pickers, lblEmpNo and
 * lblStatus, then replaces _timesheet and _timesheetGroup and refreshes the counts. Ids is the
 * selection shared by the row checkboxes, select-all and the approve and reject buttons, and
 * CheckIt keeps the select-all image and the approve bar in step with it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Permissions;
using Plugin.Geolocator;
using Plugin.Permissions.Abstractions;



using Lorrerex.Misc;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;

using MenuItem = Xamarin.Forms.MenuItem;


namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class View : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Each record copies this width into CheckDtlColWidth when its cell is bound, so a new
        /// value reaches only cells bound after the change. The setter returns early on an equal
        /// value, so no change is raised then.
        /// </summary>
        public string CheckBoxColWidth
        {
            get { return _checkBoxColWidth; }
            set
            {
                if (_checkBoxColWidth == value)
                    return;

                _checkBoxColWidth = value;
                OnPropertyChanged("CheckBoxColWidth");
                OnPropertyChanged("CheckBoxColWidth");
            }
        }

        /// <summary>
        /// The button bar's filter column binds to this through the cnvInvertColWidth converter.
        /// InitControls sets it to an empty string in inbox mode.
        /// </summary>
        public string FilterColWidth
        {
            get { return _filterColWidth; }
            set
            {
                if (_filterColWidth == value)
                    return;

                _filterColWidth = value;
                OnPropertyChanged("FilterColWidth");
                OnPropertyChanged("FilterColWidth");
            }
        }


        /// <summary>
        /// Holds the grouped form of the last loaded records and serves as the list's ItemsSource;
        /// select-all walks it. It stays null until the first successful BindData.
        /// </summary>
        public ObservableCollection<TimeSheetGroupItem> _timesheetGroup;



        /// <summary>
        /// Holds the flat list of the last loaded records, which BindCount and CheckIt count. It
        /// starts empty, so the counts work before any load.
        /// </summary>
        public ObservableCollection<TimeSheetItem> _timesheet = new ObservableCollection<TimeSheetItem>();


        /// <summary>
        /// These are set only from a dateRange given to a constructor. While set, they take
        /// precedence over the pickers in BindData; a valid Search clears both.
        /// </summary>
        public DateTime? StartDate = null;
        public DateTime? EndDate = null;

        private string _checkBoxColWidth = "*";
        private string _filterColWidth = "*";

        /// <summary>
        /// InitializeComponent at the end of this file creates these controls and registers each
        /// one in the page's name scope under its field name.
        /// </summary>
        private AbsoluteLayout alContent;
        private StackLayout slFilter, slData, slStatus, slApprove;
        private Label lblEmpName, lblEmpNo, lblStatus, valPendingCount, valCount, valResult;
        private Button btnEmp, btnSearch, imgCheckAll, btnAdd, btnView2, btnFilter, btnApprove, btnReject;
        private DatePickerBorderless dpFromDate, dpToDate;
        private ListView lvTimeSheet;

        /// <summary>
        /// Opens with no preset employee, no previous page and no fixed range, so BindEmp picks the
        /// first employee returned.
        /// </summary>
        public View()
        {
            Init(false, "", null);

        }

        /// <summary>
        /// Opens on one employee; BindEmp shows that employee only if the lookup returns the same
        /// EmpNo.
        /// </summary>
        public View(string empNo)
        {
            Init(false, empNo, null);

        }

        /// <summary>
        /// Opens with a fixed "dd/MM/yyyy - dd/MM/yyyy" range that overrides the pickers until the
        /// user runs a Search.
        /// </summary>
        public View(Type page, string dateRange)
        {
            Init(false, "", page, dateRange);
        }

        /// <summary>
        /// Passing true gives inbox mode: no employee is picked, pending records only, over the
        /// whole period year.
        /// </summary>
        public View(bool isInBox, Type page)
        {
            Init(isInBox, "", page);

        }

        /// <summary>
        /// InitializeComponent runs first because the rest of the page reads the controls it
        /// creates. OnFirstLoad starts true, so the first OnAppearing does the full setup.
        /// </summary>
        private void Init(bool isInBox, string empNo, Type page, string dateRange = "")
        {
            InitializeComponent();

            IsInbox = isInBox;
            EmpNo = empNo;
            PreviousPage = page;
            OnFirstLoad = true;

            // Only a value with a '-' in it sets StartDate and EndDate. With an empty dateRange,
            // Split returns one element, so both stay null and the date pickers decide the range.
            var splt = dateRange.Split('-');
            if (splt.Count() > 1)
            {
                // Each side must be dd/MM/yyyy once trimmed, for example "01/03/2024 -
                // 31/03/2024"; any other format throws here, inside the constructor.
                StartDate = DateTime.ParseExact(splt[0].ToTrim(), "dd/MM/yyyy", null);
                EndDate = DateTime.ParseExact(splt[1].ToTrim(), "dd/MM/yyyy", null);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Setup, the employee lookup and the location permission request run only on the first
            // appearance. Returning from a pushed page just reloads the data.
            if (OnFirstLoad)
            {
                InitControls();

                // BindEmp fills lblEmpNo before BindData runs, because BindData uses it as the
                // employee filter.
                await BindEmp();
                await BindData();


                // The location permission is checked after the first load, and a request is made
                // only when the status is not Granted.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (status != PermissionStatus.Granted) await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);


                // This is cleared only after the permission step, so every later appearance takes
                // the reload branch below.
                OnFirstLoad = false;
            }
            else
            {
                // OnDetails is set when a record page is pushed. Here it is only reset; the reload
                // runs whether it was set or not.
                if (OnDetails)
                {
                    OnDetails = false;
                }

                await BindData();
            }

        }

        void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var itm = e.SelectedItem as TimeSheetItem;
            if (itm != null)
            {
                OnDetails = true;
                var pg = new Record(itm, GetType(), false);

                // After a record is changed on the detail page, the list reloads and the bulk
                // selection UI is reset.
                pg.Succeeded += new EventHandler(async (object empNo, EventArgs re) =>
                {
                    await BindData();
                    imgCheckAll.Image = "checked_none.png";
                    Ids.Clear();
                    slApprove.IsVisible = false;

                });

                // The push is not awaited, so the handler carries on and clears the selection
                // right away.
                Navigation.PushAsync(pg);
            }

            // Clearing the selection lets the same row be tapped again. This sets SelectedItem to
            // null, which re-enters this handler, so the null check above stops a second push.
            lvTimeSheet.SelectedItem = null;
        }

        /// <summary>
        /// Cells are recycled, so the row height and swipe actions are reset here each time a cell
        /// gets a new record. ContextActions is cleared first so actions do not pile up.
        /// </summary>
        void lvTimesheet_BindingContextChanged(object sender, EventArgs e)
        {
            // This calls the page's own OnBindingContextChanged, not the cell's.
            OnBindingContextChanged();

            // BindingContext here is the page's, which InitControls sets to the page itself, so
            // rows bound before that point get no setup.
            if (BindingContext == null || lvTimeSheet.ItemsSource == null) return;

            // The sender is the ViewCell built by LoadDataTemplate, which received this handler
            // when the item template was created.
            var cell = (ViewCell)sender;
            var rec = (TimeSheetItem)cell.BindingContext;
            if (rec == null) return;



            // Inbox rows show the employee-name row (28) and need the taller 120 cell. Other lists
            // hide that row and use 95.
            if (IsInbox)
            {
                rec.EmpNameRowHeight = "28";
                cell.Height = 120;
            }
            else
            {
                rec.EmpNameRowHeight = "0";
                cell.Height = 95;
            }

            rec.CheckDtlColWidth = CheckBoxColWidth;

            cell.ContextActions.Clear();

            // Only the "sup" and "hr" roles get swipe actions. A Pending or empty status offers
            // both actions, Approved offers only Reject, and Rejected offers only Approve.
            if (BaseApp.SignIn.Current.Role.Equals("sup") || BaseApp.SignIn.Current.Role.Equals("hr"))
            {
                // "Pending" must match exactly and is case-sensitive, while "Approved" and
                // "Rejected" may appear anywhere in the status text. Any other status gets no
                // swipe actions.
                if (string.IsNullOrEmpty(rec.Status) || rec.Status.Equals("Pending"))
                {
                    var actionApprove = new MenuItem { Text = "APPROVE" };
                    // The "." path binds CommandParameter to the cell's BindingContext, the record
                    // itself, which the tap handlers read back.
                    actionApprove.SetBinding(MenuItem.CommandParameterProperty, ".");
                    actionApprove.Clicked += OnApproveTapped;

                    cell.ContextActions.Add(actionApprove);

                    var actionReject = new MenuItem { Text = "REJECT", IsDestructive = true };
                    actionReject.SetBinding(MenuItem.CommandParameterProperty, ".");
                    actionReject.Clicked += OnRejectTapped;

                    cell.ContextActions.Add(actionReject);
                }
                else if (rec.Status.Contains("Approved"))
                {
                   
                    var actionReject = new MenuItem { Text = "REJECT", IsDestructive = true };
                    actionReject.SetBinding(MenuItem.CommandParameterProperty, ".");
                    actionReject.Clicked += OnRejectTapped;

                    cell.ContextActions.Add(actionReject);
                }
                else if (rec.Status.Contains("Rejected"))
                {
                    var actionApprove = new MenuItem { Text = "APPROVE" };
                    actionApprove.SetBinding(MenuItem.CommandParameterProperty, ".");
                    actionApprove.Clicked += OnApproveTapped;

                    cell.ContextActions.Add(actionApprove);
                }
            }


        }

        /// <summary>
        /// BindData handles its own exceptions, so EndRefresh runs and the refresh spinner stops
        /// even when the load fails.
        /// </summary>
        async void lvTimesheet_Refreshing(object sender, System.EventArgs e)
        {
            await BindData();
            lvTimeSheet.EndRefresh();
        }

        public void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;

            // The tap flips the state shown on the button. "checked_none.png" is not read as
            // checked, so a cleared button selects everything and a checked one clears everything.
            var all = btn.Image.ToTrim().Contain("checked.png");           
            all = !all;

            // Ids is rebuilt from scratch, so after a select-all it holds exactly the visible,
            // checkable rows.
            Ids.Clear();

            // The loop walks each group and then each row in it, matching the grouped ItemsSource.
            foreach (var g in _timesheetGroup)
            {
                foreach (var ts in g)
                {
                    // Rows without a visible checkbox are skipped, so they never reach Ids and are
                    // never approved in bulk.
                    if (ts.CheckBoxVisible)
                    {
                        if (all)
                        {
                            ts.CheckBoxImageSource = "checked.png";
                            Ids.Add(ts.Id.ToInt());
                        }
                        else ts.CheckBoxImageSource = "checked_none.png";

                    }
                }
            }

            // CheckIt then recomputes the select-all image from Ids and shows the approve bar if
            // any id was added.
            CheckIt();
        }

        void imgCheck_Clicked(object sender, EventArgs e)
        {            
            var btn = (Button)sender;
            // The id is read from the sibling label named "lblId" in the same cell. That label
            // must sit directly under the button's parent.
            var lbl = btn.Parent.FindByName<Label>("lblId");


            // The "checked_none.png" test has to come first. "checked.png" would also match inside
            // "checked_none.png" if the check is a substring test, so the order decides which
            // branch runs.
            if (btn.Image.ToTrim().Contain("checked_none.png"))
            {
                btn.Image = "checked.png";
                // The Contains guard keeps the same id from being added twice when the cell's
                // image and Ids have drifted apart.
                if(!Ids.Contains(lbl.Text.ToInt()))Ids.Add(lbl.Text.ToInt());
            }
            else if (btn.Image.ToTrim().Contain("checked.png"))
            {
                btn.Image = "checked_none.png";
                Ids.Remove(lbl.Text.ToInt());
            }

            CheckIt();
           
        }

        /// <summary>
        /// EmpSearch receives the two labels that BindData reads. A new choice takes effect on the
        /// next load, such as a Search.
        /// </summary>
        void btnEmp_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new EmpSearch(lblEmpNo, lblEmpName));
        }

        async void btnSearch_Clicked(object sender, EventArgs e)
        {

            // The range is limited to one year minus a day. A From date of 15/03/2024 allows To up
            // to 14/03/2025, and 15/03/2025 is rejected.
            var d = ((DatePicker)dpFromDate).Date.AddYears(1).AddDays(-1);
            if (((DatePicker)dpToDate).Date > d)
            {
                await DisplayAlert("Alert", "Date range must within a year.", "OK");
                return;
            }

            // The year check runs first. A To date before From is always inside the year cap, so
            // it falls through to here; for example, From 15/03/2024 and To 10/03/2024 pass the
            // first test and fail this one.
            if (((DatePicker) dpToDate).Date < ((DatePicker) dpFromDate).Date)
            {
                await DisplayAlert("Alert", "Invalid Date range.", "OK");
                return;
            }                    

            // A valid range closes the filter panel and shows the data panel again.
            btnEmp.IsVisible = false;
            btnEmp.IsVisible = false;
            slFilter.IsVisible = false;
            slData.IsVisible = true;
            // Clearing the constructor range lets the pickers decide every later load, including
            // the reloads in OnAppearing.
            StartDate = null;
            EndDate = null;

            await BindData();
        }

        /// <summary>
        /// Opens the filter panel in place of the data panel. The employee picker is shown to every
        /// role except "emp".
        /// </summary>
        void btnFilter_Clicked(object sender, EventArgs e)
        {
            btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            slFilter.IsVisible = true;
            slData.IsVisible = false;

        }

        /// <summary>
        /// After the user confirms, a "MenuItemTapped" message with Tag "TimeSheet2" goes out
        /// through MessagingCenter. Whatever subscribes to that message handles the switch; this
        /// page does not navigate.
        /// </summary>
        async void btnView2_Clicked(object sender, EventArgs e)
        {

            
            bool result = await DisplayAlert("Alert", "Switch to Date mode?", "Confirm", "Cancel");
            if(result)
            {
                var menu = new Api.Items.MenuItem() { Role = BaseApp.SignIn.Current.Role, Tag = "TimeSheet2", ItemName = "TimeSheet" };
                MessagingCenter.Send<Lorrerex.Solution.Mobile.App.Index, Api.Items.MenuItem>(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }

      

        /// <summary>
        /// Outside inbox mode, BindData sends lblStatus as the status filter, so "Pending" stays in
        /// force until the status sheet sets another value.
        /// </summary>
        async void btnPending_Clicked(object sender, EventArgs e)
        {
                       
            lblStatus.Text = "Pending";

            await BindData();

        }

        /// <summary>
        /// IsLoading is set before the request and cleared only after the reload and reset, so the
        /// loading state covers the whole sequence.
        /// </summary>
        async void btnApprove_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // The selected ids are sent as one approve request. They are cleared only after the
            // reload, so the list and checkboxes come back unchecked.
            await DoAction("Approve", Ids, "");
            await DisplayAlert("Alert", "Record approved.", "OK");

            await BindData();
            imgCheckAll.Image = "checked_none.png";
            Ids.Clear();
            slApprove.IsVisible = false;

            IsLoading = false;
        }       

        async void btnReject_Clicked(object sender, EventArgs e)
        {

          

            // Reject first collects a reason on the Reason page. The list reloads and the
            // selection clears only when that page raises OnAction.
            var page = new Reason("Reject", Ids);
            // The Reason page raises OnAction with the ActionRequest as its sender, and that
            // request is passed on to OnAction here.
            page.OnAction += new EventHandler(async (object s, EventArgs re) =>
            {
                
                IsLoading = true;

                await OnAction((ActionRequest)s);
                await BindData();
                imgCheckAll.Image = "checked_none.png";
                Ids.Clear();
                slApprove.IsVisible = false;

                IsLoading = false;
            });
            await Navigation.PushAsync(page);



        }

        async void btnStatus_Clicked(object sender, EventArgs e)
        {
           
            // "All" clears lblStatus, so BindData sends an empty status. Each of the other three
            // choices is sent as its own text.
            string[] status = new[] { "All", "Pending", "Rejected", "Approved" };

            var action = await DisplayActionSheet("Filter by Status", "Close", null, status);
            switch (action)
            {
                case "All":
                    lblStatus.Text = "";
                    await BindData();
                    break;
                case "Close":
                    break;
                default:
                    {
                        if (!string.IsNullOrEmpty(action))
                        {
                            lblStatus.Text = action;
                            await BindData();
                        }
                        break;
                    }
            }

            // This runs for every choice, Close included, so a chosen status loads the data twice.
            await BindData();
        }

        /// <summary>
        /// Approves the single swiped record with no reason, then reloads so the row's status and
        /// swipe actions update.
        /// </summary>
        async void OnApproveTapped(object sender, System.EventArgs e)
        {

            IsLoading = true;

            // CommandParameter is bound to the cell's record through the "." binding set when the
            // cell was bound.
            var itm = ((MenuItem)sender).CommandParameter as TimeSheetItem;

            // A one-element id list reuses the same DoAction call that the bulk approve uses.
            await DoAction("Approve", new List<int>() { itm.Id.ToInt() }, "");
            await DisplayAlert("Alert", "Record approved.", "OK");

            await BindData();

            IsLoading = false;
        }

        async void OnRejectTapped(object sender, System.EventArgs e)
        {

            // Reject takes the same Reason-page path as the bulk reject, but for one id, and it
            // leaves Ids and the select-all state as they are.
            var itm = ((MenuItem)sender).CommandParameter as TimeSheetItem;

            var page = new Reason("Reject", new List<int>() { itm.Id.ToInt() });
            page.OnAction += new EventHandler(async (object s, EventArgs re) =>
            {
                IsLoading = true;

                await OnAction((ActionRequest)s);
                await BindData();

                IsLoading = false;
            });
            await Navigation.PushAsync(page);
        }


        public void InitControls()
        {


            // Inbox mode hides the status bubble and clears FilterColWidth before the default
            // dates are set.
            if (IsInbox)
            {
                FilterColWidth = "";
                slStatus.IsVisible = false;
                // The inbox spans the whole sign-in period year. The normal view spans the period
                // month, for example 01/02 to the last day of February, leap years included.
                dpFromDate.Date = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), 1, 1);
                dpToDate.Date = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), 12, 31);
            }
            else
            {
                // The period year and month are converted with ToInt before the first-of-month
                // date is built.
                var d = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), BaseApp.SignIn.Period.Month.ToInt(), 1);
                dpFromDate.Date = d;
                dpToDate.Date = d.AddMonths(1).AddDays(-1);
            }


            // BindingContext is set after the pickers so that XAML bindings to CheckBoxColWidth
            // and FilterColWidth resolve against this page.
            BindingContext = this;

            // This handler is attached here, and InitControls runs only on the first appearance,
            // so it is never attached twice.
            lvTimeSheet.ItemSelected += ItemSelected;

            // Select-all is shown only to "sup" and "hr", the same roles that get swipe actions.
            imgCheckAll.IsVisible = (BaseApp.SignIn.Current.Role == "sup" || BaseApp.SignIn.Current.Role == "hr");
        }

        public void BindCount()
        {
            // The counts cover only the records just loaded. The no-record text adds the active
            // status in brackets when one is set.
            valCount.Text = _timesheet.Count.ToString();
            // Only an exact "Pending" status counts toward the pending bubble.
            valPendingCount.Text = _timesheet.Count(t => t.Status == "Pending").ToString();
            valResult.IsVisible = _timesheet.Count < 1;
            // For example, lblStatus "Rejected" gives "No record found. (Rejected)", and an empty
            // status gives "No record found. " with nothing after it.
            var term = !string.IsNullOrEmpty(lblStatus.Text) ? "(" + lblStatus.Text + ")" : lblStatus.Text;
            valResult.Text = string.Format("No record found. {0}", term);

        }

        public async System.Threading.Tasks.Task BindEmp()
        {
            // The inbox lists pending records for everyone, so no employee is picked and lblEmpNo
            // stays as it is.
            if (IsInbox) return;

            try
            {

                // The lookup is made with a default EmpParam, and the EmpNo filtering below
                // happens on the returned list.
                var prm = new EmpParam();
                var response = await GetEmp(prm);
                var emps = response.Emps.ToList();

               

                // With an EmpNo given, only that employee is taken. If it is not in the list, the
                // labels stay unchanged. Without an EmpNo, the first employee returned is chosen.
                if (!string.IsNullOrEmpty(EmpNo))
                {
                    emps = emps.Where(e => e.EmpNo == EmpNo).ToList();
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpAlias;
                    }
                }
                else
                {
                    if (emps.Any())
                    {
                        lblEmpNo.Text = emps[0].EmpNo;
                        lblEmpName.Text = emps[0].EmpAlias;
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, the message is shown and the labels keep their earlier text, so
                // BindData then filters by that value.
                await DisplayAlert("Alert", ex.Message, "OK");
            }

        }


        public async System.Threading.Tasks.Task BindData()
        {
            try
            {
                // lblStatus starts as "All" and becomes an empty string after the "All" choice;
                // BindData sends either value as it stands. Inbox mode always asks for "Pending".
                var prm = new TimeSheetParam
                {
                    OrderBy = TimeSheetParam.OrderBys.Date,
                    Query = new TimeSheetParam.Querys
                    {
                        GreaterEqualDate = StartDate ?? dpFromDate.Date,
                        LesserEqualDate = EndDate ?? dpToDate.Date,
                        EmpNo = lblEmpNo.Text,
                        Status = IsInbox ? "Pending" : lblStatus.Text,
                        
                    }
                };

                var timesheet = await GetTimeSheet(prm);

                _timesheet = timesheet.TimeSheet;
                // The flat list is grouped here for the list, which has grouping on and builds
                // each header with CreateStackListGroup.
                _timesheetGroup = timesheet.TimeSheet.ToGroup<TimeSheetItem, TimeSheetGroupItem>();
                // Assigning a new collection rebuilds the rows, which runs
                // lvTimesheet_BindingContextChanged again for each cell.
                lvTimeSheet.ItemsSource = _timesheetGroup;

                BindCount();

                // btnAdd is only ever made visible here when InOutParam is "1". Nothing in this
                // page hides it again.
                if (!string.IsNullOrEmpty(timesheet.InOutParam))
                {
                    if (timesheet.InOutParam == "1")
                    {
                        btnAdd.IsVisible = true;
                    }
                }


            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private void CheckIt()
        {
            // The select-all image shows checked only when Ids matches the full record count. If
            // any row has a hidden checkbox, a full select-all still shows as not checked.
            imgCheckAll.Image = (Ids.Count == _timesheet.Count) ? "checked.png" : "checked_none.png";
            // The approve bar is shown whenever at least one id is selected.
            slApprove.IsVisible = Ids.Any();
        }

        /// <summary>
        /// Pushes the Scan page without waiting for a result. When the user returns, the list
        /// reloads through the later-appearance branch of OnAppearing.
        /// </summary>
        private void btnAdd_Clicked(object sender, EventArgs e)
        {
            Scan j = new Scan();

            Navigation.PushAsync(j);
        }

        /// <summary>
        /// This builds the group header row, a styled label bound to each group's Title.
        /// </summary>
        private DataTemplate CreateStackListGroup()
        {
            // The factory runs once for each group header the list creates, so every header gets
            // its own label and layout.
            return new DataTemplate(() =>
            {
                Label lblTitle = new Label();
                lblTitle.SetBinding(Label.TextProperty, "Title");
                lblTitle.SetDynamicResource(VisualElement.StyleProperty, "labelListGroup");

                StackLayout stackGroup = new StackLayout();
                stackGroup.SetDynamicResource(VisualElement.StyleProperty, "stackListGroup");
                stackGroup.Children.Add(lblTitle);

                return new ViewCell { View = stackGroup };
            });
        }

        /// <summary>
        /// Builds in code what XAML would declare; converters are registered first because the
        /// column-width bindings below use them.
        /// </summary>
        private void InitializeComponent()
        {
            var cnvInvertColWidth = new Lorrerex.Solution.Mobile.App.Converter.SizeToGridLength();
            Resources = new ResourceDictionary();
            Resources.Add("cnvIcon", new Lorrerex.Solution.Mobile.TimeSheet.Converter.StringToIcon());
            Resources.Add("cnvInvert", new Lorrerex.Solution.Mobile.App.Converter.StringToColor());
            Resources.Add("cnvInvertString", new Lorrerex.Solution.Mobile.App.Converter.StringToString());
            Resources.Add("cnvInvertColWidth", cnvInvertColWidth);

            // Filter area
            var stackFilterMain = new StackLayout();
            stackFilterMain.SetDynamicResource(VisualElement.StyleProperty, "stackFilterMain");

            var stackEmp = new StackLayout();
            stackEmp.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            var lblEmpCaption = new Label { Text = "Emp:" };
            lblEmpCaption.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackEmp.Children.Add(lblEmpCaption);

            lblEmpName = new Label
            {
                Text = "",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center
            };
            stackEmp.Children.Add(lblEmpName);

            lblEmpNo = new Label { Text = "", IsVisible = false };
            stackEmp.Children.Add(lblEmpNo);

            btnEmp = new Button { IsVisible = false };
            btnEmp.SetDynamicResource(VisualElement.StyleProperty, "ibtnInputControl");
            btnEmp.HorizontalOptions = LayoutOptions.End;
            btnEmp.Image = "next.png";
            btnEmp.Clicked += btnEmp_Clicked;
            stackEmp.Children.Add(btnEmp);
            stackFilterMain.Children.Add(stackEmp);

            slFilter = new StackLayout { IsVisible = false };
            slFilter.SetDynamicResource(VisualElement.StyleProperty, "stackFilterAdvance");

            var stackDate = new StackLayout();
            stackDate.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            var lblDateCaption = new Label { Text = "Date Range:" };
            lblDateCaption.SetDynamicResource(VisualElement.StyleProperty, "labelFilter");
            stackDate.Children.Add(lblDateCaption);

            dpFromDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackDate.Children.Add(dpFromDate);

            stackDate.Children.Add(new Label { Text = " - ", VerticalOptions = LayoutOptions.Center });

            dpToDate = new DatePickerBorderless
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stackDate.Children.Add(dpToDate);
            slFilter.Children.Add(stackDate);

            var stackSearch = new StackLayout();
            stackSearch.SetDynamicResource(VisualElement.StyleProperty, "stackFilter");

            lblStatus = new Label { Text = "All", IsVisible = false };
            stackSearch.Children.Add(lblStatus);

            btnSearch = new Button { Text = "Search" };
            btnSearch.Clicked += btnSearch_Clicked;
            btnSearch.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackSearch.Children.Add(btnSearch);
            slFilter.Children.Add(stackSearch);
            stackFilterMain.Children.Add(slFilter);

            // Data area
            slData = new StackLayout();
            slData.SetDynamicResource(VisualElement.StyleProperty, "stackData");

            var stackButtonBar = new StackLayout();
            stackButtonBar.SetDynamicResource(VisualElement.StyleProperty, "stackButtonBarMain");

            var gridButtonBar = new Grid { Padding = new Thickness(15, 0, 10, 0) };
            gridButtonBar.RowDefinitions.Add(new RowDefinition { Height = 45 });

            var colCheck = new ColumnDefinition();
            colCheck.SetBinding(ColumnDefinition.WidthProperty, new Binding("CheckColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colCheck);

            var colAdd = new ColumnDefinition();
            colAdd.SetBinding(ColumnDefinition.WidthProperty, new Binding("AddColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colAdd);

            gridButtonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var colInbox = new ColumnDefinition();
            colInbox.SetBinding(ColumnDefinition.WidthProperty, new Binding("InboxColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colInbox);

            var colFilter = new ColumnDefinition();
            colFilter.SetBinding(ColumnDefinition.WidthProperty, new Binding("FilterColWidth", converter: cnvInvertColWidth));
            gridButtonBar.ColumnDefinitions.Add(colFilter);

            gridButtonBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            imgCheckAll = new Button { Image = "checked_none.png" };
            imgCheckAll.Clicked += imgCheckAll_Clicked;
            imgCheckAll.SetDynamicResource(VisualElement.StyleProperty, "imageCheck");
            Grid.SetColumn(imgCheckAll, 0);
            gridButtonBar.Children.Add(imgCheckAll);

            btnAdd = new Button { Image = "add.png" };
            btnAdd.Clicked += btnAdd_Clicked;
            btnAdd.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            Grid.SetColumn(btnAdd, 1);
            btnAdd.IsVisible = false;
            gridButtonBar.Children.Add(btnAdd);

            btnView2 = new Button();
            Grid.SetColumn(btnView2, 2);
            btnView2.Clicked += btnView2_Clicked;
            btnView2.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnView2.Image = "lv_annu.png";
            gridButtonBar.Children.Add(btnView2);

            var stackPending = new StackLayout();
            Grid.SetColumn(stackPending, 3);
            stackPending.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");

            var alPending = new AbsoluteLayout();

            var btnPending = new Button { Image = "task2.png" };
            btnPending.Clicked += btnPending_Clicked;
            btnPending.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnPending, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnPending, AbsoluteLayoutFlags.All);
            alPending.Children.Add(btnPending);

            var framePending = new Frame();
            framePending.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(framePending, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(framePending, AbsoluteLayoutFlags.All);
            framePending.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNotifyColor");
            framePending.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNotifyColor");
            alPending.Children.Add(framePending);

            valPendingCount = new Label
            {
                Text = "0",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(valPendingCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valPendingCount, AbsoluteLayoutFlags.All);
            valPendingCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            alPending.Children.Add(valPendingCount);
            stackPending.Children.Add(alPending);
            gridButtonBar.Children.Add(stackPending);

            slStatus = new StackLayout();
            slStatus.SetDynamicResource(VisualElement.StyleProperty, "stackBubbleButton");
            Grid.SetColumn(slStatus, 4);

            var alStatus = new AbsoluteLayout();

            var btnStatus = new Button { Image = "filter2.png" };
            btnStatus.Clicked += btnStatus_Clicked;
            btnStatus.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            AbsoluteLayout.SetLayoutBounds(btnStatus, new Rectangle(0.1, 0.7, 0.7, 0.7));
            AbsoluteLayout.SetLayoutFlags(btnStatus, AbsoluteLayoutFlags.All);
            alStatus.Children.Add(btnStatus);

            var frameStatus = new Frame();
            frameStatus.SetDynamicResource(VisualElement.StyleProperty, "frameBubbleButton");
            AbsoluteLayout.SetLayoutBounds(frameStatus, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(frameStatus, AbsoluteLayoutFlags.All);
            frameStatus.SetDynamicResource(VisualElement.BackgroundColorProperty, "bubbleNormalColor");
            frameStatus.SetDynamicResource(Frame.OutlineColorProperty, "bubbleNormalColor");
            alStatus.Children.Add(frameStatus);

            valCount = new Label { Text = "0" };
            valCount.SetDynamicResource(VisualElement.StyleProperty, "labelBubbleButton");
            AbsoluteLayout.SetLayoutBounds(valCount, new Rectangle(0.65, 0.1, 0.5, 0.5));
            AbsoluteLayout.SetLayoutFlags(valCount, AbsoluteLayoutFlags.All);
            valCount.HorizontalOptions = LayoutOptions.FillAndExpand;
            valCount.VerticalOptions = LayoutOptions.FillAndExpand;
            alStatus.Children.Add(valCount);
            slStatus.Children.Add(alStatus);
            gridButtonBar.Children.Add(slStatus);

            btnFilter = new Button();
            Grid.SetColumn(btnFilter, 5);
            btnFilter.Clicked += btnFilter_Clicked;
            btnFilter.SetDynamicResource(VisualElement.StyleProperty, "ibtnButtonBar");
            btnFilter.HorizontalOptions = LayoutOptions.EndAndExpand;
            btnFilter.Image = "search.png";
            gridButtonBar.Children.Add(btnFilter);

            stackButtonBar.Children.Add(gridButtonBar);
            slData.Children.Add(stackButtonBar);

            var boxLine = new BoxView { Margin = new Thickness(0) };
            boxLine.SetDynamicResource(VisualElement.StyleProperty, "boxLine");
            slData.Children.Add(boxLine);

            slApprove = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = false };
            slApprove.SetDynamicResource(VisualElement.StyleProperty, "stackConfirmAction");

            btnApprove = new Button();
            btnApprove.Clicked += btnApprove_Clicked;
            btnApprove.Text = "APPROVE";
            btnApprove.SetDynamicResource(VisualElement.StyleProperty, "buttonApprove");
            slApprove.Children.Add(btnApprove);

            btnReject = new Button();
            btnReject.Clicked += btnReject_Clicked;
            btnReject.Text = "REJECT";
            btnReject.SetDynamicResource(VisualElement.StyleProperty, "buttonReject");
            slApprove.Children.Add(btnReject);
            slData.Children.Add(slApprove);

            var alData = new AbsoluteLayout();
            alData.SetDynamicResource(VisualElement.StyleProperty, "alData");

            lvTimeSheet = new ListView();
            AbsoluteLayout.SetLayoutBounds(lvTimeSheet, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(lvTimeSheet, AbsoluteLayoutFlags.All);
            lvTimeSheet.IsPullToRefreshEnabled = true;
            lvTimeSheet.Refreshing += lvTimesheet_Refreshing;
            lvTimeSheet.SeparatorVisibility = SeparatorVisibility.None;
            lvTimeSheet.HasUnevenRows = true;
            lvTimeSheet.IsGroupingEnabled = true;
            lvTimeSheet.GroupShortNameBinding = new Binding("ShortTitle");
            lvTimeSheet.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvTimeSheet.VerticalOptions = LayoutOptions.FillAndExpand;
            lvTimeSheet.GroupHeaderTemplate = CreateStackListGroup();
            lvTimeSheet.ItemTemplate = new DataTemplate(() => LoadDataTemplate(lvTimesheet_BindingContextChanged, imgCheck_Clicked));
            alData.Children.Add(lvTimeSheet);

            valResult = new Label
            {
                Text = " records not found.",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10)
            };
            AbsoluteLayout.SetLayoutBounds(valResult, new Rectangle(0.2, 0.4, 1, 1));
            AbsoluteLayout.SetLayoutFlags(valResult, AbsoluteLayoutFlags.All);
            alData.Children.Add(valResult);
            slData.Children.Add(alData);

            // Page content
            var stackMain = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutBounds(stackMain, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackMain, AbsoluteLayoutFlags.All);
            stackMain.Children.Add(stackFilterMain);
            stackMain.Children.Add(slData);

            alContent = new AbsoluteLayout();
            alContent.Children.Add(stackMain);

            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            foreach (var (name, element) in new (string, Element)[] { ("alContent", alContent), ("lblEmpName", lblEmpName), ("lblEmpNo", lblEmpNo),
                ("btnEmp", btnEmp), ("slFilter", slFilter), ("dpFromDate", dpFromDate), ("dpToDate", dpToDate), ("lblStatus", lblStatus),
                ("btnSearch", btnSearch), ("slData", slData), ("imgCheckAll", imgCheckAll), ("btnAdd", btnAdd), ("btnView2", btnView2),
                ("valPendingCount", valPendingCount), ("slStatus", slStatus), ("valCount", valCount), ("btnFilter", btnFilter),
                ("slApprove", slApprove), ("btnApprove", btnApprove), ("btnReject", btnReject), ("lvTimeSheet", lvTimeSheet), ("valResult", valResult) })
                nameScope.RegisterName(name, element);

            Content = alContent;
        }
    }
}
