/*
 * Shows one employee's duty calendar for a chosen date range and lets a user give a work group and
 * shift to the days they select. On first appearance the page runs InitControls, BindEmp,
 * FillDdlWorkGroup and BindData in that order, because each later step reads the employee label,
 * pickers or dates that the earlier steps fill. Rows are ticked through buttons whose image name
 * holds their checked state, and the ticked row ids are kept in Ids, which CheckIt compares
 * against the rows to set the check-all button. Saving sends one item per ticked id with the
 * picked work group and shift, then reloads the calendar.
 */
namespace Lorrerex.Solution.Mobile.TimeSheet
{
    using Misc;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Lorrerex.Solution.Api.Items;
    using Lorrerex.Solution.Api.Params;
    using Lorrerex.Solution.Api.Response;
    using Lorrerex.Solution.Mobile.App;
    using Lorrerex.Solution.Mobile.App.CustomRenderer;
    using Lorrerex.Solution.Mobile.Shared;
    using Lorrerex.Solution.TimeSheet.Api.Items;
    using Lorrerex.Solution.TimeSheet.Api.Params;
    using Lorrerex.Solution.TimeSheet.Api.Request;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using MenuItem = Lorrerex.Solution.Api.Items.MenuItem;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Duty : TimeSheetContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Every lookup on this page takes the employee from this label's text, so whatever it
        /// holds drives the work group, shift and calendar requests.
        /// </summary>
        public string EmpNo { get { return this.lblEmpNo.Text; } }
        public string WorkGroup
        {
            // Returns an empty string while nothing is selected, which makes FillDdlShift skip its
            // request.
            get { return this.ddlWorkGroup.SelectedItem != null ? (this.ddlWorkGroup.SelectedItem as OptionItem).Value : string.Empty; }
        }

        /// <summary>
        /// Flat list of the last loaded calendar rows; check-all walks it and CheckIt counts its
        /// rows with a visible checkbox.
        /// </summary>
        public ObservableCollection<CalendarItem> _calendar = new ObservableCollection<CalendarItem>();
        /// <summary>
        /// Grouped form of the same load; this, not the flat list, is bound to the list view.
        /// </summary>
        public ObservableCollection<CalendarGroupItem> _calendarGroup;
        /// <summary>
        /// Set from the page token CalEditBackDate; while false, BindData hides the checkbox on
        /// today and earlier days.
        /// </summary>
        public bool EditBackDate = false;

        #region Method

        public Duty()
        {
            InitializeComponent();
            // Makes the first OnAppearing run the full load instead of the short refresh.
            this.OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The order matters: the dates set by InitControls and the employee set by BindEmp are
            // read by the later calls.
            if (this.OnFirstLoad)
            {
                this.IsLoading = true;
                await this.InitControls();
                await this.BindEmp();
                await this.FillDdlWorkGroup();
                await this.BindData();
                this.IsLoading = false;
                this.OnFirstLoad = false;
            }
            else
            {
                // On later appearances, such as coming back from a pushed page, only the work
                // group list is refetched for the current employee; the calendar is not reloaded
                // here.
                await this.FillDdlWorkGroup();
                if (this.OnDetails) { this.OnDetails = false; }
            }
        }

        /// <summary>
        /// Shift options depend on the selected work group, so each change refetches them; setting
        /// SelectedIndex in FillDdlWorkGroup also raises this event.
        /// </summary>
        private async void ddlWorkGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.IsLoading = true;
            await this.FillDdlShift();
            this.IsLoading = false;
        }

        private void lvCalendar_BindingContextChanged(object sender, EventArgs e)
        {
            this.OnBindingContextChanged();
            // Skips cells before the list has data or while the cell has no item.
            if (this.BindingContext == null || this.lvCalendar.ItemsSource == null) return;
            ViewCell viewCell = (ViewCell)sender;
            CalendarItem item = (CalendarItem)viewCell.BindingContext;
            if (item == null) return;
            // Hides the employee name row and gives every cell a fixed height of 95.
            item.EmpNameRowHeight = "0";
            viewCell.Height = 95;
        }

        private async void lvCalendar_Refreshing(object sender, EventArgs e)
        {
            await this.BindData();
            // Stops the pull-to-refresh spinner once the reload has finished.
            this.lvCalendar.EndRefresh();
        }

        public void imgCheckAll_Clicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // The current image name gives the current state: a name with checked.png means all
            // rows are ticked, so the click unticks them.
            bool boolean = button.Image.ToTrim().Contain("checked.png");
            boolean = !boolean;
            // Ids is rebuilt from scratch, so unticking leaves it empty and ticking adds only rows
            // whose checkbox is visible.
            this.Ids.Clear();
            foreach (CalendarItem itm in this._calendar)
            {
                if (boolean)
                {
                    if (itm.CheckBoxVisible)
                    {
                        itm.CheckBoxImageSource = "checked.png";
                        this.Ids.Add(itm.Id.ToInt());
                    }
                }
                else
                {
                    itm.CheckBoxImageSource = "checked_none.png";
                }
            }
            this.CheckIt();
        }

        private void Row_Tapped(object sender, EventArgs e)
        {
            StackLayout layout = (StackLayout)sender;
            var lblId = layout.FindByName<Label>("lblId");
            var imgCheck = layout.FindByName<Button>("imgCheck");
            // Rows whose check button is hidden, such as locked past days, cannot be ticked by
            // tapping.
            if (lblId != null && imgCheck != null && imgCheck.IsVisible)
            {
                // checked_none.png is tested first; the second test then only matches a plain
                // checked.png.
                if (imgCheck.Image.ToTrim().Contain("checked_none.png"))
                {
                    imgCheck.Image = "checked.png";
                    this.Ids.Add(lblId.Text.ToInt());
                }
                else if (imgCheck.Image.ToTrim().Contain("checked.png"))
                {
                    imgCheck.Image = "checked_none.png";
                    this.Ids.Remove(lblId.Text.ToInt());
                }
            }
            this.CheckIt();
        }

        private void imgCheck_Clicked(object sender, EventArgs e)
        {
            Button imgCheck = (Button)sender;
            Label lblId = imgCheck.Parent.FindByName<Label>("lblId");
            if (imgCheck.Image.ToTrim().Contain("checked_none.png"))
            {
                imgCheck.Image = "checked.png";
                // Guards against adding the same id twice when the button is ticked again.
                if (!this.Ids.Contains(lblId.Text.ToInt())) this.Ids.Add(lblId.Text.ToInt());
            }
            else if (imgCheck.Image.ToTrim().Contain("checked.png"))
            {
                imgCheck.Image = "checked_none.png";
                this.Ids.Remove(lblId.Text.ToInt());
            }
            this.CheckIt();
        }

        private void btnEmp_Clicked(object sender, EventArgs e)
        {
            // Both labels go to the search page so it can show the picked employee here.
            Navigation.PushAsync(new EmpSearch(this.lblEmpNo, this.lblEmpName));
        }

        private async void btnSearch_Clicked(object sender, EventArgs e)
        {
            var fromDate = this.dpFromDate.Date;
            var year = fromDate.AddYears(1);
            var range = year.AddDays(-1);
            // The end date may be at most one year less a day after the start, so a range starting
            // on the 15th of a month may run to the 14th of that month a year later.
            if (this.dpToDate.Date > range)
            {
                await DisplayAlert("Alert", "Date range must within a year.", "OK");
                return;
            }
            if (this.dpToDate.Date < this.dpFromDate.Date)
            {
                await DisplayAlert("Alert", "Invalid Date range.", "OK");
                return;
            }
            // Users with the emp role cannot pick another employee or save, so those controls stay
            // hidden for them.
            this.btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            this.slSave.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            // Swaps the filter panel for the data panel before loading.
            this.slFilter.IsVisible = false;
            this.slData.IsVisible = true;
            await this.BindData();
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
            this.btnEmp.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            this.slSave.IsVisible = false;
            this.slFilter.IsVisible = true;
            this.slData.IsVisible = false;
        }

        private async void btnDuty2_Clicked(object sender, EventArgs e)
        {
            bool result = await DisplayAlert("Alert", "Switch to Date mode?", "Confirm", "Cancel");
            if (result)
            {
                MenuItem menu = new MenuItem { Role = BaseApp.SignIn.Current.Role, Tag = "DutyRoster2", ItemName = "Duty Roster" };
                // Asks the app to open the DutyRoster2 view through the MenuItemTapped message,
                // using a new Index instance as the sender.
                MessagingCenter.Send<Lorrerex.Solution.Mobile.App.Index, MenuItem>(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            this.IsLoading = true;
            await this.SaveData();
            await this.BindData();
            // Resets check-all because the reload dropped all ticks.
            this.imgCheckAll.Image = "checked_none.png";
            this.IsLoading = false;
        }

        private async Task InitControls()
        {
            // Default range is the whole sign-in period month: for month 2 it runs from the 1st to
            // the last day of February, found as the next month's first day minus one.
            DateTime someDate = new DateTime(BaseApp.SignIn.Period.Year.ToInt(), BaseApp.SignIn.Period.Month.ToInt(), 1);
            this.dpFromDate.Date = someDate;
            this.dpToDate.Date = someDate.AddMonths(1).AddDays(-1);
            // The page binds to itself so XAML bindings can reach its properties.
            this.BindingContext = this;
            try
            {
                var response = await GetPage();
                base.InitPicker(response, "Shift", this.ddlShift, null, this.slShift);
                base.InitButton(response, "Save", this.btnSave, this.slSave);
                // Only a token value of exactly "1" allows editing past days.
                this.EditBackDate = response.Token["CalEditBackDate"] == "1";
                this.imgCheckAll.IsVisible = BaseApp.SignIn.Current.Role != "emp";
                this.btnDuty2.IsVisible = BaseApp.SignIn.Current.Role != "emp";
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task FillDdlWorkGroup()
        {
            // Nothing to fetch until an employee is known.
            if (string.IsNullOrEmpty(EmpNo)) return;
            try
            {
                var response = await GetWorkGroup(EmpNo, "");
                // Both the options and the preselected index come from the server.
                this.ddlWorkGroup.ItemsSource = response.Picker.Options;
                this.ddlWorkGroup.SelectedIndex = response.Picker.SelectedIndex;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task FillDdlShift()
        {
            // Shifts need both an employee and a work group.
            if (string.IsNullOrEmpty(EmpNo)) return;
            if (string.IsNullOrEmpty(WorkGroup)) return;
            try
            {
                var response = await GetShift(EmpNo, null, WorkGroup, "");
                this.ddlShift.ItemsSource = response.Picker.Options;
                this.ddlShift.SelectedIndex = response.Picker.SelectedIndex;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task BindEmp()
        {
            // Inbox use skips loading employees.
            if (this.IsInbox) return;
            try
            {
                EmpParam prm = new EmpParam();
                var response = await GetEmp(prm);
                var emps = response.Emps.ToList();
                // With an employee already set, only the matching record is kept so the name label
                // is refreshed; if none matches, both labels stay as they were.
                if (!string.IsNullOrEmpty(EmpNo))
                {
                    emps = emps.Where(e => e.EmpNo == EmpNo).ToList();
                    if (emps.Any())
                    {
                        this.lblEmpNo.Text = emps[0].EmpNo; this.lblEmpName.Text = emps[0].EmpName;
                    }
                }
                else
                {
                    if (emps.Any())
                    {
                        // With no employee yet, the first employee returned becomes the default.
                        this.lblEmpNo.Text = emps[0].EmpNo; this.lblEmpName.Text = emps[0].EmpName;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task BindData()
        {
            try
            {
                // Both date bounds are inclusive and results come sorted by employee and then
                // date.
                CalendarParam prm = new CalendarParam()
                {
                    OrderBy = CalendarParam.OrderBys.EmpNo_Date,
                    Query = new CalendarParam.Querys()
                    {
                        GreaterEqualDate = this.dpFromDate.Date,
                        LesserEqualDate = this.dpToDate.Date,
                        EmpNo = this.lblEmpNo.Text
                    }
                };
                var calendar = await GetCalendar(prm);
                this._calendar = calendar.Calendars;
                // The rows were replaced, so earlier ticks and the check-all state are dropped.
                this.Ids.Clear();
                this.imgCheckAll.Image = "checked_none.png";
                this._calendarGroup = calendar.Calendars.ToGroup<CalendarItem, CalendarGroupItem>();

                if (!EditBackDate)
                {
                    foreach (CalendarGroupItem group in this._calendarGroup)
                    {
                        foreach (CalendarItem item in group)
                        {
                            // Anything before tomorrow, that is today or earlier, is locked: a row
                            // dated today has its checkbox hidden, while one dated tomorrow keeps
                            // it.
                            if (item.Date < DateTime.Now.Date.AddDays(1))
                            {
                                item.CheckBoxVisible = false;
                            }
                        }
                    }
                }

                this.lvCalendar.ItemsSource = this._calendarGroup;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task SaveData()
        {
            if (!this.Ids.Any())
            {
                await DisplayAlert("Alert", "Please select at least one record.", "OK");
                return;
            }

            // Both pickers must hold an OptionItem, because each saved item takes its value from
            // them.
            if (!(this.ddlWorkGroup.SelectedItem is OptionItem) || !(this.ddlShift.SelectedItem is OptionItem))
            {
                await DisplayAlert("Alert", "Please select a work group and shift.", "OK");
                return;
            }

            List<CalendarItem> itms = new List<CalendarItem>();
            // Each item carries only the id and the new work group and shift.
            foreach (int id in this.Ids)
            {
                CalendarItem itm = new CalendarItem
                {
                    Id = id,
                    WorkGroup = (this.ddlWorkGroup.SelectedItem as OptionItem).Value,
                    Shift = (this.ddlShift.SelectedItem as OptionItem).Value
                };
                itms.Add(itm);
            }

            await this.UpdateCalendar(itms);

            // Ids is still filled at this point, so the message follows every save that got past
            // the checks above.
            if (this.Ids.Any()) await DisplayAlert("Alert", "Record saved.", "OK");
            this.Ids.Clear();
        }

        private void CheckIt()
        {
            // Check-all shows ticked only when the tick count equals the number of rows with a
            // visible checkbox: 5 visible and 5 ticked shows ticked, 4 ticked does not; with none
            // visible and none ticked, 0 equals 0 and it shows ticked.
            this.imgCheckAll.Image = this.Ids.Count == this._calendar.Where(m => m.CheckBoxVisible).ToList().Count ? "checked.png" : "checked_none.png";
        }

        public async Task<PageResponse> GetPage()
        {
            // On first load this runs before BindEmp and FillDdlWorkGroup, so it sends whatever
            // employee and work group the label and picker hold at that time.
            ShiftRequest request = new ShiftRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = this.EmpNo,
                Date = null,
                WorkGroup = this.WorkGroup,
                Shift = string.Empty,
                WithAll = false
            };
            var json = await this.BaseService.GetContent("TimeSheetPage", "GetDuty", request);
            // The reply is parsed as untyped JSON first and then converted to PageResponse.
            dynamic obj = JsonConvert.DeserializeObject(json);
            var response = obj.ToObject<PageResponse>() as PageResponse;
            return response;
        }
        #endregion
    }
}
