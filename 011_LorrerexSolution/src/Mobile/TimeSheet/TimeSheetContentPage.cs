using Newtonsoft.Json;
using System.Threading.Tasks;
using System;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Params;
using System.Collections.Generic;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.Api.Request;
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    public class TimeSheetContentPage : BaseContentPage
    {
        public TimeSheetContentPage() : base()
        {
            // A signed-in user with no role is treated as "emp" before any request is built, since
            // every request below carries Current.
            if (BaseApp.SignIn.Current != null && string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
                BaseApp.SignIn.Current.Role = "emp";
            // Only this line dereferences Current without a null check, so constructing the page
            // with no signed-in user throws a NullReferenceException; the role default above is
            // skipped in that case.
            BaseApp.SignIn.Current.FlowType = "timesheet";
        }

        public async Task<PageResponse> GetTimeSheetPageToken(string empNo = "")
        {
            var request = new TimeSheetRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, EmpNo= empNo };
            var json = await BaseService.GetContent("TimeSheetPage", "GetTimeSheet", request);
            // The JSON is first parsed into a dynamic token and then bound to the typed response;
            // a null or empty reply leaves obj null and the ToObject call throws.
            dynamic obj = JsonConvert.DeserializeObject(json);
            PageResponse response = obj.ToObject<PageResponse>() as PageResponse;
            return response;
        }

        public async Task OnAction(ActionRequest request)
        {
            // The bool result is dropped, so callers of this overload cannot tell success from
            // failure.
            await OnAction(request.Action, request.Ids, request.Reason);
        }

        public async Task<bool> OnAction(string action, List<int> ids, string reason)
        {
            // An empty selection returns false without contacting the server or showing an alert;
            // a null list throws here, outside the try block.
            if (ids.Count == 0)
                return false;
            try
            {
                var response = await DoAction(action, ids, reason);
                // The server message is shown whether the action succeeded or failed, so the user
                // always sees one alert per call.
                await DisplayAlert("Alert", response.Result.Message, "OK");
                if (response.Result.Ok)
                {
                    // The dashboard is refreshed and this page is popped only when it was opened
                    // from the dashboard; from any other page it stays open and true is still
                    // returned.
                    if (PreviousPage != null && PreviousPage == typeof(Dashboard))
                    {
                        // The message is sent with a new Dashboard instance as its sender, so only
                        // subscribers that accept any sender of that type receive "BindData".
                        MessagingCenter.Send(new Dashboard(), "BindData", "");
                        await Navigation.PopAsync();
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            return false;
        }

        public async Task<CodeResponse> GetWorkGroup(string empNo, string workGroup, bool withAll = false)
        {
            var prm = new WorkGroupRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                WorkGroup = workGroup,
                WithAll = withAll
            };
            var json = await BaseService.GetContent("Shift", "GetWorkGroup", prm);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<CodeResponse>();
            return response;
        }

        public async Task<CodeResponse> GetShift(string empNo, DateTime? date, string workGroup, string shift, bool withAll = false)
        {
            var prm = new ShiftRequest()
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                EmpNo = empNo,
                Date = date,
                WorkGroup = workGroup,
                Shift = shift,
                WithAll = withAll
            };
            var json = await BaseService.GetContent("Shift", "GetShift", prm);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<CodeResponse>();
            return response;
        }

        public async Task<TimeSheetResponse> GetTimeSheet(TimeSheetParam prm)
        {
            var request = new TimeSheetRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, TimeSheetParam = prm };
            var json = await BaseService.GetContent("TimeSheet", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            TimeSheetResponse response = obj.ToObject<TimeSheetResponse>();
            return response;
        }

        public async Task<WeeklySheetResponse> GetWeeklySheet(WeeklySheetParam prm)
        {
            var request = new WeeklySheetRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, WeeklySheetParam = prm };
            var json = await BaseService.GetContent("WeeklySheet", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            WeeklySheetResponse response = obj.ToObject<WeeklySheetResponse>();
            return response;
        }

        public async Task<JournalResponse> GetJournal(JournalParam prm)
        {
            var request = new JournalRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, JournalParam = prm };
            var json = await BaseService.GetContent("Journal", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            JournalResponse response = obj.ToObject<JournalResponse>();
            return response;
        }

        public async Task<BaseResponse> DoAction(string action, List<int> ids, string reason = "")
        {
            var request = new ActionRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, Ids = ids, Reason = reason };
            // The action string is used directly as the server method name under "TimeSheet", so
            // it has to match a server endpoint exactly.
            var json = await BaseService.GetContent("TimeSheet", action, request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<BaseResponse>();
            return response;
        }

        public async Task<ScanResponse> Scan(ScanRequest request)
        {
            // Unlike the other calls, this one sends the caller's request unchanged, so the caller
            // must set AuthToken and Current itself.
            var json = await BaseService.GetContent("Journal", "Scan", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            ScanResponse response = obj.ToObject<ScanResponse>() as ScanResponse;
            return response;
        }

        public async Task<CalendarResponse> GetCalendar(CalendarParam prm)
        {
            var request = new CalendarRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, CalendarParam = prm };
            var json = await BaseService.GetContent("Calendar", "Get", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            CalendarResponse response = obj.ToObject<CalendarResponse>();
            return response;
        }

        public async Task<BaseResponse> UpdateCalendar(List<CalendarItem> itms)
        {
            var request = new DutyRequest() { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, Calendars = itms };
            var json = await BaseService.GetContent("Calendar", "Update", request);
            dynamic obj = JsonConvert.DeserializeObject(json);
            dynamic response = obj.ToObject<BaseResponse>();
            return response;
        }
    }
}
