/*
 * Fetches approved claims by posting a ClaimRequest to the Claim service's GetClaimApproved action
 * and mapping the JSON reply to a ClaimResponse.
 */
using Lorrerex.Solution.Mobile.App;
using Newtonsoft.Json;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System;
using Lorrerex.Solution.Claim.Api.Params;
using Lorrerex.Solution.Claim.Api.Request;
using Lorrerex.Solution.Claim.Api.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lorrerex.Solution.Mobile.Claim
{
	public partial class View : BaseContentPage
	{
        private async System.Threading.Tasks.Task<ClaimResponse> GetClaimApproved(ClaimParam prm)
        {
            // The auth token and Current are read from app-wide BaseApp state, and prm is passed
            // through unchanged.
            ClaimRequest request = new ClaimRequest { AuthToken = BaseApp.AuthToken, Current = BaseApp.SignIn.Current, ClaimParam = prm };
            var json = await BaseService.GetContent("Claim", "GetClaimApproved", request);
            // Untyped deserialization returns a JSON token, and its ToObject call maps that token
            // onto ClaimResponse.
            dynamic response = JsonConvert.DeserializeObject(json);
            return response.ToObject<ClaimResponse>();
        }
    }
}
