/*
 * Returns a map of purchase types; the map is created empty together with the response.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseGetReqTypesResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public Dictionary<string, string> PurchaseTypes = new Dictionary<string, string>();

        public PurchaseGetReqTypesResponse() { }
    }
}
