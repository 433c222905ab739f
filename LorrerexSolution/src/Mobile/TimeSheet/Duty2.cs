/*
 * Shows the calendar entries for one chosen date, lets the user tick entries and give them a work
 * group and shift, then saves and reloads the list. On first appearance the page sets the date to
 * today, fills the work-group picker and loads the calendar. Picking a work group loads its
 * shifts, and changing the date or pulling to refresh loads the calendar again. The ticked ids
 * live in the Ids collection, which the row tap, per-row checkbox, check-all button and save all
 * share. CheckIt keeps the check-all image in step with that collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Misc;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Button = Xamarin.Forms.Button;
using DatePicker = Xamarin.Forms.DatePicker;
using Frame = Xamarin.Forms.Frame;
using Grid = Xamarin.Forms.Grid;
using Label = Xamarin.Forms.Label;
using MenuItem = Lorrerex.Solution.Api.Items.MenuItem;
using Picker = Xamarin.Forms.Picker;
using View = Xamarin.Forms.View;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Duty2 : TimeSheetContentPage
    {
        public string WorkGroup
        {
            // This is empty when no work group is selected, and FillDdlShift then skips loading
            // shifts.
            get { return ddlWorkGroup.SelectedItem != null ? ((OptionItem)ddlWorkGroup.SelectedItem).Value : string.Empty; }
        }

        /// <summary>
        /// BindData replaces this with each loaded list; check-all walks it, and CheckIt compares
        /// its count with Ids.
        /// </summary>
        public ObservableCollection<CalendarItem> _calendar = new ObservableCollection<CalendarItem>();

        public Duty2()
        {
            InitializeComponent();
            lvCalendar.ItemTemplate = new DataTemplate(new ah { root = this }.LoadDataTemplate);
            // Makes the first OnAppearing run the one-time setup.
            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (OnFirstLoad)
            {
                // InitControls must run before BindData because BindData reads dpDate.Date, which
                // InitControls sets to today.
                InitControls();

                // Load errors are shown as alerts instead of thrown, so BindData still runs when
                // the work groups fail to load.
                await FillDdlWorkGroup();
                await BindData();

                OnFirstLoad = false;
            }
            else
            {
                // Coming back from a details page only clears the flag and does not reload the
                // list.
                if (OnDetails)
                {
                    OnDetails = false;
                }
            }
        }

        private async void dpDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            IsLoading = true;

            await BindData();

            IsLoading = false;
        }

        private async void ddlWorkGroup_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            IsLoading = true;

            await FillDdlShift();

            IsLoading = false;
        }

        private void lvCalendar_BindingContextChanged(object sender, System.EventArgs e)
        {
            this.OnBindingContextChanged();

            // Rows are skipped until both the page and the list have data; bound rows get a fixed
            // height of 120 and a name row of 28.
            if (this.BindingContext == null || lvCalendar.ItemsSource == null) return;

            var vc = (ViewCell)sender;

            var item = (CalendarItem)vc.BindingContext;

            if (item == null) return;

            item.EmpNameRowHeight = "28";
            vc.Height = 120;
        }

        private async void lvCalendar_Refreshing(object sender, System.EventArgs e)
        {
            await BindData();
            lvCalendar.EndRefresh();
        }

        public void imgCheckAll_Clicked(object sender, System.EventArgs e)
        {
            var img = (Button)sender;

            // Check is true unless the button already shows checked.png, so each click flips the
            // whole list; checked_none.png does not contain the text checked.png.
            var check = !img.Image.ToTrim().Contain("checked.png");

            // Clearing first means select-all adds each id once, and unselect-all leaves the
            // collection empty.
            Ids.Clear();

            foreach (var itm in _calendar)
            {
                if (check)
                {
                    itm.CheckBoxImageSource = "checked.png";
                    Ids.Add(itm.Id.ToInt());
                }
                else
                {
                    itm.CheckBoxImageSource = "checked_none.png";
                }
            }

            CheckIt();
        }

        private void Row_Tapped(object sender, EventArgs e)
        {
            var grid = (StackLayout)sender;

            var lblId = grid.FindByName<Label>("lblId");
            var imgCheck = grid.FindByName<Button>("imgCheck");

            // The row's checkbox image holds its ticked state, and the row's id is read from the
            // lblId text.
            if (lblId != null && imgCheck != null)
            {
                if (imgCheck.Image.ToTrim().Contain("checked_none.png"))
                {
                    imgCheck.Image = "checked.png";
                    Ids.Add(lblId.Text.ToInt());
                }
                else if (imgCheck.Image.ToTrim().Contain("checked.png"))
                {
                    imgCheck.Image = "checked_none.png";
                    Ids.Remove(lblId.Text.ToInt());
                }
            }

            CheckIt();
        }

        private void imgCheck_Clicked(object sender, System.EventArgs e)
        {
            var img = (Button)sender;
            // The id comes from lblId in the button's parent layout, and the Contains guard stops
            // one id from being added twice.
            var lblId = img.Parent.FindByName<Label>("lblId");

            if (img.Image.ToTrim().Contain("checked_none.png"))
            {
                img.Image = "checked.png";
                if (!Ids.Contains(lblId.Text.ToInt())) Ids.Add(lblId.Text.ToInt());
            }
            else if (img.Image.ToTrim().Contain("checked.png"))
            {
                img.Image = "checked_none.png";
                Ids.Remove(lblId.Text.ToInt());
            }

            CheckIt();
        }

        private async void btnDuty_Clicked(object sender, System.EventArgs e)
        {
            // After confirmation, a DutyRoster menu item is sent as a MenuItemTapped message, and
            // whatever subscribes to that message handles the switch.
            var result = await DisplayAlert("Alert", "Switch to Emp mode?", "Confirm", "Cancel");

            if (result)
            {

                var menu = new MenuItem()
                {
                    Role = BaseApp.SignIn.Current.Role,
                    Tag = "DutyRoster",
                    ItemName = "Duty Roster"
                };

                MessagingCenter.Send<Lorrerex.Solution.Mobile.App.Index, MenuItem>(new Lorrerex.Solution.Mobile.App.Index(), "MenuItemTapped", menu);
            }
        }

        private async void btnSave_Clicked(object sender, System.EventArgs e)
        {
            IsLoading = true;

            // BindData runs after the save, so the list shows the updated entries and the
            // selection is reset.
            await SaveData();
            await BindData();

            imgCheckAll.Image = "checked_none.png";

            IsLoading = false;
        }

        public async Task FillDdlWorkGroup()
        {
            try
            {
                // The response gives both the option list and the index to preselect.
                var response = await GetWorkGroup("", "", false);
                ddlWorkGroup.ItemsSource = response.Picker.Options;
                ddlWorkGroup.SelectedIndex = response.Picker.SelectedIndex;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task FillDdlShift()
        {
            // With no work group there is nothing to query, so the shift picker keeps its current
            // items.
            if (string.IsNullOrEmpty(WorkGroup)) return;

            try
            {
                var response = await GetShift("", null, WorkGroup, "", false);
                ddlShift.ItemsSource = response.Picker.Options;
                ddlShift.SelectedIndex = response.Picker.SelectedIndex;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task SaveData()
        {
            // Each check shows an alert and returns without saving, and Ids is kept so the user
            // can fix the pickers and save again.
            if (!Ids.Any())
            {
                await DisplayAlert("Alert", "Please select at least one record.", "OK");
                return;
            }

            if (ddlWorkGroup.SelectedItem == null || ddlShift.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Please select a work group and shift.", "OK");
                return;
            }

            var itms = new List<CalendarItem>();

            // Every ticked id gets the same work group and shift; for example, ids 4 and 9 with
            // group A and shift N give two items (4, A, N) and (9, A, N), sent in one
            // UpdateCalendar call.
            foreach (var id in Ids)
            {
                var itm = new CalendarItem()
                {
                    Id = id,
                    WorkGroup = ((OptionItem)ddlWorkGroup.SelectedItem).Value,
                    Shift = ((OptionItem)ddlShift.SelectedItem).Value,
                };

                itms.Add(itm);
            }

            await UpdateCalendar(itms);

            if(Ids.Any()) await DisplayAlert("Alert", "Record saved.", "OK");

            // The selection is cleared once the update has been sent.
            Ids.Clear();
        }

        public void InitControls()
        {
            dpDate.Date = DateTime.Now;
            BindingContext = this;

            // Only the sup and hr roles see the check-all button.
            imgCheckAll.IsVisible = (BaseApp.SignIn.Current.Role == "sup" || BaseApp.SignIn.Current.Role == "hr");
        }

        public async Task BindData()
        {
            try
            {
                // The same date is used as both the lower and upper bound, so only that day's
                // entries load, ordered by employee number and then date.
                var prm = new CalendarParam()
                {
                    OrderBy = CalendarParam.OrderBys.EmpNo_Date,
                    Query = new CalendarParam.Querys()
                    {
                        GreaterEqualDate = dpDate.Date,
                        LesserEqualDate = dpDate.Date,
                    }
                };

                var calendar = await GetCalendar(prm);
                _calendar = calendar.Calendars;
                // The new list holds new row objects, so any earlier ticks are dropped; if
                // GetCalendar throws, the old list and the ticks stay as they were.
                Ids.Clear();
                imgCheckAll.Image = "checked_none.png";

                lvCalendar.ItemsSource = _calendar;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        private void CheckIt()
        {
            // The check is by count, so 3 rows with 3 ticked ids show checked, and with 2 ids show
            // unchecked.
            imgCheckAll.Image = Ids.Count == _calendar.Count ? "checked.png" : "checked_none.png";
        }
    }
}
