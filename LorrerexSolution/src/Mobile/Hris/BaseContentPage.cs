/*
 * Base page for module screens that sends festival loan approval actions to the server and shows
 * the reply. OnAction unpacks a request or takes its parts, DoAction builds the payload with the
 * auth token and signed-in user, and the reply JSON is turned into a BaseResponse whose message
 * appears in an alert.
 */
using System;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Hris.Api.Request;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;
using Lorrerex.Solution.Hris.Api.Response;
using Lorrerex.Solution.Hris.Api;

namespace Lorrerex.Solution.Mobile.Hris
{
    public class BaseContentPage : App.BaseContentPage
    {
        public BaseContentPage()
        {
            // A signed-in user with no role is given the role emp.
            if (BaseApp.SignIn.Current is object && string.IsNullOrEmpty(BaseApp.SignIn.Current.Role)) { BaseApp.SignIn.Current.Role = "emp"; }
        }

        public async Task OnAction(FestivalLoanActionRequest request)
        {
            await OnAction(request.Action, request.ActionRequestItems, request.Reason);
        }

        public async Task<bool> OnAction(string action, List<FestivalLoanActionRequestItem> actionRequestitems, string reason)
        {
            // An empty list returns before any request is sent, so no alert is shown.
            if (actionRequestitems.Count == 0) { return false; }
            try
            {
                BaseResponse m = await DoAction(action, actionRequestitems, reason);
                // A server call that fails, or a reply without a result, ends in the catch, which
                // shows the exception message instead.
                await DisplayAlert("Alert", m.Result.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
            return false;
        }

        public async Task<BaseResponse> DoAction(string action, List<FestivalLoanActionRequestItem> actionRequestitems, string reason = "")
        {
            FestivalLoanActionRequest request = new FestivalLoanActionRequest
            {
                AuthToken = BaseApp.AuthToken,
                Current = BaseApp.SignIn.Current,
                ActionRequestItems = actionRequestitems,
                Reason = reason
            };
            // The reply is parsed into a dynamic JSON object and then converted, so only fields
            // that match BaseResponse are kept.
            dynamic result = JsonConvert.DeserializeObject
                ((await BaseService.GetContent(Resource.Controllers.FestivalLoan, action, request)));
            return result.ToObject<BaseResponse>();
        }
    }
}
