/*
 * Loads leave records from a remote service, through either the inbox query or the general leave
 * query, then groups them for the list view and resets the row selection. Each request carries the
 * app's auth token and current sign-in, and each JSON reply is converted into a typed response
 * object.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Mobile.Shared;
using Lorrerex.Solution.Leave.Api.Items;
using Lorrerex.Solution.Leave.Api.Params;
using Lorrerex.Solution.Leave.Api.Response;
using Lorrerex.Solution.Leave.Api.Request;


namespace Lorrerex.Solution.Mobile.Leave
{
    public partial class View : BaseContentPage
    {
        async Task BindData()
        {
            try
            {
                // The filter is read from on-screen controls: the employee number, the two date
                // pickers that bound overlapping leave, the chosen leave option's value, and the
                // status text.
                var prm = new LeaveParam()
                {
                    Query =
                    {
                        EmpNo = lblEmpNo.Text,
                        OverlapStartDate = dpFrom.Date,
                        OverlapEndDate = dpTo.Date,
                        Leave = ((OptionItem)ddlLeave.SelectedItem).Value,
                        StatusText = lblStatus.Text,
                    },
                    OrderBy = LeaveParam.OrderBys.EmpNo_StartDate,
                };

                // IsInbox decides which service call supplies the rows.
                var response = IsInbox ? await GetInbox(prm) : await GetLeave(prm);

                _leaves = response.Leaves;
                // A reload shows every row unchecked, so the selection starts empty too.
                Ids.Clear();
                CheckIt();
                _leaveGroups = response.Leaves.ToGroup<LeaveItem, LeaveGroupItem>();

                lvLeave.ItemsSource = _leaveGroups;

                BindCount();
            }
            catch (Exception ex)
            {
                // Any service, parsing or binding error ends up here as an alert. ItemsSource is
                // set only after grouping succeeds, so on failure the list keeps showing its
                // previous items.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        public async Task<LeaveResponse> GetInbox(LeaveParam param)
        {
            var request = new LeaveRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                LeaveParam = param
            };

            var json = await BaseService.GetContent("Leave", "GetInbox", request);

            // The JSON is first parsed into a dynamic token, which Newtonsoft's ToObject then maps
            // onto the typed response.
            dynamic contacts = JsonConvert.DeserializeObject(json);
            var response = contacts.ToObject<LeaveResponse>();

            return response;
        }

        public async Task<LeaveDetailsResponse> GetCheckLeave(int id)
        {
            // This request sends a single leave id instead of a filter, to the same Leave service
            // as the inbox call.
            var request = new CheckRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Id = id,
            };

            var json = await BaseService.GetContent("Leave", "GetCheckLeave", request);

            dynamic contacts = JsonConvert.DeserializeObject(json);
            var response = contacts.ToObject<LeaveDetailsResponse>();

            return response;
        }
    }
}
