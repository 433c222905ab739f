/*
 * Shows a dashboard whose entries are fetched from a service whenever the page appears or the list
 * is pulled to refresh, and opens a leave, timesheet or claim page when an entry is tapped.
 * GetDashboard sends the auth token and the current sign-in context, and BindDashboard groups the
 * returned items and binds them to the list. Tapping an entry first writes its module and role
 * into the shared BaseApp.SignIn.Current, which the next dashboard request also sends.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Mobile.Shared;

namespace Lorrerex.Solution.Mobile.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : BaseContentPage
	{
        /// <summary>
        /// Flat list from the most recent successful load, replaced on each bind.
        /// </summary>
        ObservableCollection<DashboardItem> _dashboard;
        ObservableCollection<DashboardGroupItem> _dashboardGroups;

        public Dashboard()
		{
			InitializeComponent();
            lvDashboard.ItemSelected += lvDashboard_Selected;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Removes any toolbar items left on the page before it reloads.
            ToolbarItems.Clear();

            IsLoading = true;
            await BindDashboard();
            // Reached even when loading fails, because BindDashboard handles its own exceptions.
            IsLoading = false;
        }

        async void lvDashboard_Refreshing(object sender, EventArgs e)
        {
            await BindDashboard();

            // Stops the pull-to-refresh indicator once loading ends, whether it succeeded or an
            // alert was shown.
            lvDashboard.EndRefresh();
        }

        void lvDashboard_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as DashboardItem;

            // A null selection, or one that is not a DashboardItem, does nothing.
            if (item == null)
                return;

            var m = item.Module;
            var a = item.Argument;
            var r = item.Role;

            // Module and role are stored before the argument is checked, so they change even when
            // no page opens.
            BaseApp.SignIn.Current.Module = m;
            BaseApp.SignIn.Current.Role = r;

            if (!String.IsNullOrEmpty(a))
            {
                // Arguments are matched by substring, and the approve check runs before the view
                // check. For example, module "Claim" with an argument containing "ClaimView" opens
                // the signed-in employee's pending claims. Any other module or argument opens
                // nothing.
                switch (m)
                {
                    case "Leave":
                        if (a.Contains("ApproveLeave"))
                        {
                            Navigation.PushAsync(new Leave.View(true, typeof(Dashboard)) { Title = "Approve Leave" });
                        }
                        else if (a.Contains("ViewLeave"))
                        {
                            Navigation.PushAsync(new Leave.View(BaseApp.SignIn.EmpNo, "Pending", typeof(Dashboard)) { Title = "View Leave" });
                        }
                        break;

                    case "TimeSheet":
                        if (a.Contains("ApproveTimeSheet"))
                        {
                            Navigation.PushAsync(new TimeSheet.View(true, typeof(Dashboard)) { Title = "Approve TimeSheet" });
                        }
                        else if (a.Contains("TimeSheetView"))
                        {
                            Navigation.PushAsync(new TimeSheet.View(false, typeof(Dashboard)) { Title = "Timesheet Daily Sup" });
                        }
                        break;

                    case "Claim":
                        if (a.Contains("ClaimApprove"))
                        {
                            Navigation.PushAsync(new Claim.View(true, typeof(Dashboard)) { Title = "Approve Claim" });
                        }
                        else if (a.Contains("ClaimView"))
                        {
                            Navigation.PushAsync(new Claim.View(BaseApp.SignIn.EmpNo, "Pending", typeof(Dashboard)) { Title = "View Claim" });
                        }
                        break;
                }
            }
        }

        async Task BindDashboard()
        {
            try
            {
                var response = await GetDashboard();
                _dashboard = response.Dashboards;
                // The grouped collection, not the flat list, becomes the list's source.
                _dashboardGroups = _dashboard.ToGroup<DashboardItem, DashboardGroupItem>();
                lvDashboard.ItemsSource = _dashboardGroups;
            }
            catch (Exception ex)
            {
                // On a failed fetch, parse or grouping, the message is shown and the previously
                // bound items stay.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task<DashboardResponse> GetDashboard()
        {            
            var d = new BaseRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current
            };

            // Without a target type the JSON becomes a JSON token, which is then converted to
            // DashboardResponse.
            dynamic response = JsonConvert.DeserializeObject(await BaseService.GetContent("Dashboard", "GetDashBoard", d));

            return response.ToObject<DashboardResponse>();
        }
    }
}
