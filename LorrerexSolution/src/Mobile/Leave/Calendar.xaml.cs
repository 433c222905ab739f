/*
 * Lists an employee's leave records for a chosen year and month, filtered by leave code and
 * status, and shows them grouped in a list view. On first appearance it fills the status picker
 * locally, loads leave codes and the year and month lists through the base page, then binds the
 * list. Later binds come from pull-to-refresh, the search button, or changing the year or month.
 * OnFirstLoad keeps the picker handlers quiet while the pickers are being filled, and each failure
 * is shown as an alert instead of being thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Exceptions;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Leave.Api.Response;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Mobile.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Leave
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Calendar : BaseContentPage
    {
        ObservableCollection<LeaveDetailsItem> _leaves;
        ObservableCollection<LeaveDetailsGroupItem> _leaveGroups;

        public string LeaveCode
        {
            get
            {
                // Gives the selected option's Value, or an empty string when no leave code is
                // selected.
                return ddlLeave.SelectedItem != null ? (ddlLeave.SelectedItem as OptionItem).Value : string.Empty;
            }
        }

        public string Status
        {
            get
            {
                // The "All" option and having no selection both give an empty status.
                return ddlStatus.SelectedItem != null ? (ddlStatus.SelectedItem as OptionItem).Value : string.Empty;
            }
        }
      
        public Calendar()
        {
            InitializeComponent();

            OnFirstLoad = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            IsLoading = true;
            // The status and leave pickers are filled first, then year and month, because
            // BindCalendar reads all four selections.
            if (OnFirstLoad)
            {
                FillStatus();
                await FillDdlLeave();
                await FillPeriod();
                await BindCalendar();
                
                // This is cleared only after the first bind, so the year and month index changes
                // made by FillPeriod do not start extra binds.
                OnFirstLoad = false;
            }
            IsLoading = false;
        }

        async void OnRefreshing(object sender, EventArgs e)
        {
            await BindCalendar();
            // The spinner is always stopped, because BindCalendar catches its own errors and
            // returns normally.
            lvLeave.EndRefresh();
        }
        async void btnSearch_Clicked(object sender, EventArgs e)
        {
            // Search hides the filter panel and shows the data, which is the reverse of btnFilter.
            btnFilter.IsVisible = true;
            slFilter.IsVisible = false;

            slData.IsVisible = true;

            await BindCalendar();
        }

        void btnFilter_Clicked(object sender, EventArgs e)
        {
            btnFilter.IsVisible = false;
            slFilter.IsVisible = true;

            slData.IsVisible = false;
        }

        private async void ddlMonth_SelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            if (OnFirstLoad)
                return;
            IsLoading = true;
            await BindCalendar();
            IsLoading = false;
        }

        private async void ddlYear_SelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            if (OnFirstLoad)
                return;
            IsLoading = true;
            await BindCalendar();
            IsLoading = false;
        }



        protected async Task<bool> FillPeriod()
        {
            try
            {
                var response = await base.GetYearMonth();

                ddlYear.Items.Clear();

                foreach (var year in response.Years)
                    ddlYear.Items.Add(year);
                // The picker items are added in the same order as response.Years, so IndexOf gives
                // the matching picker index. If the signed-in year is not in the list, no year is
                // selected.
                if (ddlYear.Items.Contains(BaseApp.SignIn.Period.Year))
                    ddlYear.SelectedIndex = response.Years.IndexOf(BaseApp.SignIn.Period.Year);


                ddlMonth.Items.Clear();

                foreach (var month in response.Months)
                    ddlMonth.Items.Add(month);
                if (ddlMonth.Items.Contains(BaseApp.SignIn.Period.Month))
                    ddlMonth.SelectedIndex = response.Months.IndexOf(BaseApp.SignIn.Period.Month);
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported as false.
                await DisplayAlert("Alert", ex.Message, "OK");
                return false;
            }

            return true;
        }



        public async Task FillDdlLeave()
        {
            try
            {
                CodeResponse response = await GetLeaveCode(BaseApp.SignIn.Current.EmpNo, true);

                ddlLeave.ItemsSource = response.Picker.Options;
                // The first selection comes from the response, not from a fixed index.
                ddlLeave.SelectedIndex = response.Picker.SelectedIndex;
            }
            catch (ValidateException ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        void FillStatus()
        {
            // The values P, A and C are sent to GetCalendars as Status. The empty value at index 0
            // makes "All" the default.
            var options = new ObservableCollection<OptionItem>()
            {
                new OptionItem() { Value = string.Empty, Text = "All"},
                new OptionItem() { Value = "P", Text = "Pending"},
                new OptionItem() { Value = "A", Text = "Approved"},
                new OptionItem() { Value = "C", Text = "Cancelled"}
            };

            ddlStatus.ItemsSource = options;
            ddlStatus.SelectedIndex = 0;
        }

        private async Task BindCalendar()
        {
            try
            {
                // The year and month selections are passed as text built from the items that
                // GetYearMonth returned.
                var response = await GetCalendars( BaseApp.SignIn.Current.EmpNo, LeaveCode, ddlYear.SelectedItem.ToString(),
                    ddlMonth.SelectedItem.ToString(), Status);

                _leaves = response.Details;
                // The flat list stays in _leaves, and the grouped form from ToGroup becomes the
                // list view's source.
                _leaveGroups = response.Details.ToGroup<LeaveDetailsItem, LeaveDetailsGroupItem>();
                lvLeave.ItemsSource = _leaveGroups;
            }
            catch (ValidateException ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }
}
