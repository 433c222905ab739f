using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Lorrerex.Solution.TimeSheet.Api.Params;
using Lorrerex.Solution.TimeSheet.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.Mobile.TimeSheet
{
    /// <summary>
    /// Page for overtime requests; every call sends BaseApp.AuthToken and BaseApp.SignIn.Current,
    /// so the constructor's changes to Current reach all later requests.
    /// </summary>
    public class OtReqContentPage : BaseContentPage
    {
        public OtReqContentPage()
        {
            // With no signed-in context nothing is set, and later requests send a null Current.
            if(BaseApp.SignIn.Current != null)
            {
                // Role and Module are filled only when empty, so values already set on the shared
                // sign-in are kept; FlowType is always overwritten with "otreq".
                if(string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
                    BaseApp.SignIn.Current.Role = "emp";

                if(string.IsNullOrEmpty(BaseApp.SignIn.Current.Module))
                    BaseApp.SignIn.Current.Module = "TimeSheet";

                BaseApp.SignIn.Current.FlowType = "otreq";
            }
        }
        public async Task<PageResponse> GetTimeSheetPageToken()
        {
            var request = new TimeSheetRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current
            };
            
            string json = await BaseService.GetContent("TimeSheetPage", "GetTimeSheet", request);
            // Parsed into a dynamic token first, then converted with ToObject to the typed
            // response.
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<PageResponse>() as PageResponse;
            return response;
        }
        
        public async Task OnAction(ActionRequest request)
        {
            await OnAction(request.Action, request.Ids, request.Reason);
        }
        public async Task<bool> OnAction(string action, List<int> ids, string reason)
        {
            // An empty selection returns false before any server call or alert.
            if(ids.Count == 0 ) return false;
            try {
                BaseResponse response = await DoActionOtReq(action, ids, reason);
                // The server's message is shown whether the action succeeded or not; a null Result
                // would throw and be reported by the catch below.
                await DisplayAlert("Alert", response.Result.Message, "OK");
                if(response.Result.Ok)
                {
                    // The dashboard is told to rebind only when this page was opened from it; the
                    // message goes to a fresh Dashboard instance as sender.
                    if(PreviousPage != null && PreviousPage == typeof(Dashboard))
                    {
                        MessagingCenter.Send(new Dashboard(), "BindData", "");
                    }
                    return true;
                }
            } catch(System.Exception ex) {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            return false;
        }
        
        public async Task<OtReqResponse> GetOtReq(OtReqParam prm)
        {
            var request = new OtReqRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                OtReqParam = prm
            };
            
            string json = await BaseService.GetContent("OtReq", "Get", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<OtReqResponse>();
            return response;
        }
        public async Task<OtReqResponse> GetInbox(OtReqParam prm)
        {
            var request = new OtReqRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                OtReqParam = prm
            };
            
            string json = await BaseService.GetContent("OtReq", "GetInbox", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<OtReqResponse>();
            return response;
        }
        /// <summary>
        /// Reason defaults to an empty string when not supplied.
        /// </summary>
        public async Task<BaseResponse> DoActionOtReq(string action, List<int> ids, string reason = "")
        {
            var request = new ActionRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Ids = ids,
                Reason = reason
            };
            
            // The action string is used directly as the server method name under "OtReq", so it
            // must match a server action.
            string json = await BaseService.GetContent("OtReq", action, request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<BaseResponse>();
            return response;
        }
        public async Task<CalendarResponse> GetCalendar(CalendarParam prm)
        {
            var request = new CalendarRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                CalendarParam = prm
            };

            string json = await BaseService.GetContent("Calendar", "Get", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<CalendarResponse>();
            return response;
        }
        /// <summary>
        /// Sends the whole list of calendar items in one "Calendar"/"Update" request.
        /// </summary>
        public async Task<BaseResponse> UpdateCalendar(List<CalendarItem> itms)
        {
            var request = new DutyRequest {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                Calendars = itms
            };
            
            string json = await BaseService.GetContent("Calendar", "Update", request);
            dynamic dyn = JsonConvert.DeserializeObject(json);
            var response = dyn.ToObject<BaseResponse>();
            return response;
        }
    }
}
