/*
 * Gives claim pages a way to call the server and show the results. Each fetch builds a request
 * from BaseApp's token and signed-in user, sends it through the inherited BaseService with an area
 * name and a method name, and turns the returned JSON into a typed response. OnAction wraps
 * DoAction and shows the server's message, or the message of any exception, in an alert.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Params;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Claim.Api.Response;
using Lorrerex.Solution.Mobile.App;
using Xamarin.Forms;
using ActionRequest = Lorrerex.Solution.Claim.Api.Request.ActionRequest;

namespace Lorrerex.Solution.Mobile.Claim {

  public class BaseContentPage
    : App.BaseContentPage {

    #region Constructor

    public BaseContentPage() {

      // A signed-in user with no role gets "emp", and every later request carries that role.
      if (BaseApp.SignIn.Current != null && string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
        BaseApp.SignIn.Current.Role = "emp";

    }

    #endregion

    #region Public

    public async Task OnAction(ActionRequest request) 
      => await this.OnAction(request.Action, request.TransNos, request.Reason);

    public async Task<bool> OnAction(string action, List<string> transNos, string reason = "") {

      // An empty list returns false without calling the server.
      if (transNos.Count == 0)
        return false;

      try {
        // Any failure from the call or the JSON parse is caught below and shown as an alert
        // instead of reaching the caller.
        BaseResponse response = await this.DoAction(action, transNos, reason);
        await this.DisplayAlert("Alert", response.Result.Message, "OK");

      } catch (Exception ex) {
        await this.DisplayAlert("Alert", ex.Message, "OK");
      }

      // This is false on every path, even after a successful action.
      return false;

    }

    #endregion

    #region Protected

    public async Task<CodeResponse> GetCode(CodeParam param, bool isFilter = false) {

      CodeRequest request = new CodeRequest() {
        AuthToken = BaseApp.AuthToken,
        Current = BaseApp.SignIn.Current,
        CodeParam = param,
        WithAll = isFilter
      };

      // The first argument names the server area and the second the method, here "GetCode".
      string json = await base.BaseService.GetContent("Code", nameof(GetCode), request);
      dynamic obj = JsonConvert.DeserializeObject(json);
      var response = obj.ToObject<CodeResponse>();

      // Calling ToObject on a dynamic gives a dynamic result, so the cast is what makes it a typed
      // return value.
      return (CodeResponse)response;
      
    }

    public async Task<ClaimResponse> GetClaim(ClaimParam prm) {

      ClaimRequest request = new ClaimRequest() {
        AuthToken = BaseApp.AuthToken,
        Current = BaseApp.SignIn.Current,
        ClaimParam = prm
      };

      string json = await base.BaseService.GetContent("Claim", nameof(GetClaim), request);
      dynamic obj = JsonConvert.DeserializeObject(json);
      var response = obj.ToObject<ClaimResponse>();

      return (ClaimResponse)response;

    }

    public async Task<BaseResponse> DoAction(string action, List<string> transNos, string reason = "") {

      ActionRequest request = new ActionRequest() {
        AuthToken = BaseApp.AuthToken,
        Current = BaseApp.SignIn.Current,
        TransNos = transNos,
        Reason = reason
      };

      // The caller's action string is sent as the method name under "Claim", so each action maps
      // to a server method with that name.
      string json = await base.BaseService.GetContent("Claim", action, request);
      dynamic obj = JsonConvert.DeserializeObject(json);
      var response = obj.ToObject<BaseResponse>();

      return (BaseResponse)response;

    }

    #endregion

  }

}
