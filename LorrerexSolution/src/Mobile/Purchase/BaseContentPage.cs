/*
 * Gives purchase pages a default role and a resubmit call that sends an item with the signed-in
 * user and token through the shared service, then reads the JSON reply.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Purchase.Api.Items;
using Lorrerex.Solution.Purchase.Api.Request;
using Lorrerex.Solution.Purchase.Api.Response;

namespace Lorrerex.Solution.Mobile.Purchase
{
    public class BaseContentPage : App.BaseContentPage
    {
        public BaseContentPage()
        {
            // Only a signed-in user with no role gets the default, so an existing role is kept.
            if (BaseApp.SignIn.Current != null && string.IsNullOrEmpty(BaseApp.SignIn.Current.Role))
            {
                BaseApp.SignIn.Current.Role = "emp";
            }
        }

        public async Task<BaseResponse> Resubmit(PurchaseItem itm)
        {
            PurchaseSubmitRequest req = new PurchaseSubmitRequest()
            {
                AuthToken=BaseApp.AuthToken,
                Current=BaseApp.SignIn.Current,
                item=itm
            };
            var result = await BaseService.GetContent("Purchase","PurchaseSubmit",req);
            // The reply is parsed to a JSON object first, then converted to the purchase view
            // response.
            dynamic obj = JsonConvert.DeserializeObject(result);
            PurchaseViewResponse res = obj.ToObject<PurchaseViewResponse>();
            return res;
        }
    }
}
