/*
 * Leave pages derive from this class to call the Leave web API and report the outcome of bulk
 * actions to the user. Each API method fills a request with the shared BaseApp auth token and the
 * current sign-in value, sends it through BaseService.GetContent under the "Leave" controller, and
 * turns the JSON reply into a typed response. OnAction sits on top of DoAction and shows the
 * server's message, or any exception text, in an alert.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Params;
using Newtonsoft.Json;
using System;
using Lorrerex.Solution.Leave.Api.Request;
using Lorrerex.Solution.Leave.Api.Response;
using Lorrerex.Solution.Api.Request;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.Leave
{
    public class BaseContentPage : App.BaseContentPage
    {
        public BaseContentPage() { }

        /// <summary>
        /// Passes the request's action, ids and reason on to the three-argument overload, and does
        /// not look at its boolean result.
        /// </summary>
        public async Task OnAction(Lorrerex.Solution.Api.Request.ActionRequest request)
        {
            await OnAction(request.Action, request.Ids, request.Reason);
        }

        public async Task<bool> OnAction(string action, List<int> ids, string reason)
        {
            // An empty id list returns before any network call or alert. A null list throws here,
            // outside the try block.
            if (ids.Count == 0)
                return false;

            // The catch covers failures in the call and in JSON conversion, and a reply with no
            // Result. In each case the exception message is shown instead of the server message.
            try
            {
                var response = await DoAction(action, ids, reason);
                await DisplayAlert("Alert", response.Result.Message, "OK");
            }
            catch (Exception e)
            {
                await DisplayAlert("Alert", e.Message, "OK");
            }

            return false;
        }

        #region Web Api

        public async Task<CodeResponse> GetLeaveCode(string empNo, string leaveCode)
        {
            // Sends withAll as false, so only the given leave code is asked for.
            return await GetCode(empNo, leaveCode, false);
        }

        public async Task<CodeResponse> GetLeaveCode(string empNo, bool withAll)
        {
            // Sends an empty leave code, so withAll alone shapes the list that comes back.
            return await GetCode(empNo, "", withAll);
        }

        public async Task<CodeResponse> GetLeaveCode(string empNo, string leaveCode, bool withAll)
        {
            return await GetCode(empNo, leaveCode, withAll);
        }

        public async Task<CodeResponse> GetCode(string empNo, string leaveCode, bool withAll)
        {
            var request = new LeaveCodeRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                LeaveCode = leaveCode,
                WithAll = withAll
            };

            var json = await BaseService.GetContent("Leave", "GetLeaveCode", request);
            // The JSON is first parsed into a dynamic object and then converted to CodeResponse.
            // The other API methods below use the same two steps for their own response types.
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<CodeResponse>();
            return response;
        }

        public async Task<LeaveResponse> GetLeave(LeaveParam param)
        {
            var request = new LeaveRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                LeaveParam = param
            };

            var json = await BaseService.GetContent("Leave", "GetLeave", request);
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<LeaveResponse>();
            return response;
        }

        /// <summary>
        /// Calls the "InitLeaveDetails" endpoint. The optional flags tell the server which step is
        /// asking for details: first load, edit, or a change of leave code, start date or end date.
        /// All of them default to false.
        /// </summary>
        public async Task<LeaveDetails2Response> GetDetails(string empNo, string leaveCode, DateTime startDate, DateTime endDate, int? id, bool onFirstLoad = false, bool onEdit = false, bool onChangeLeaveCode = false, bool onChangeStartDate = false, bool onChangeEndDate = false)
        {
            var request = new ApplyRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                LeaveCode = leaveCode,
                StartDate = startDate,
                EndDate = endDate,
                Id = id,
                OnFirstLoad = onFirstLoad,
                OnEdit = onEdit,
                OnChangeLeaveCode = onChangeLeaveCode,
                OnChangeStartDate = onChangeStartDate,
                OnChangeEndDate = onChangeEndDate
            };

            var json = await BaseService.GetContent("Leave", "InitLeaveDetails", request);
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<LeaveDetails2Response>();
            return response;
        }

        public async Task<BaseResponse> DoAction(string action, List<int> ids, string reason = "")
        {
            // The action string is not put in the request. It becomes the endpoint name, so
            // DoAction("Approve", [3, 5]) posts ids 3 and 5 to Leave/Approve.
            var request = new Lorrerex.Solution.Api.Request.ActionRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Ids = ids,
                Reason = reason
            };

            // Any action string is used as the route, so callers must pass a name the Leave
            // controller accepts.
            var json = await BaseService.GetContent("Leave", action, request);
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<BaseResponse>();
            return response;
        }

        /// <summary>
        /// Year, month and status are passed as strings, exactly as the caller gives them.
        /// </summary>
        public async Task<CalendarResponse> GetCalendars(string empNo, string leaveCode, string year, string month, string status)
        {
            var request = new CalendarRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                Year = year,
                Month = month,
                LeaveCode = leaveCode,
                Status = status
            };

            var json = await BaseService.GetContent("Leave", "GetCalendar", request);
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<CalendarResponse>();
            return response;
        }

        public async Task<EntitlementResponse> GetEntitlement()
        {
            var request = new EntitlementRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = BaseApp.SignIn.EmpNo,
            };

            var json = await BaseService.GetContent("Leave", "GetEntitlement", request);
            dynamic response = ((dynamic)JsonConvert.DeserializeObject(json)).ToObject<EntitlementResponse>();
            return response;
        }
        #endregion
    }
}
