/*
 * Adds a request type and a product category code, both strings, to the base request fields.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseGetMaterialIdRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string request_type { get; set; }
        public string productCategoryCode { get; set; }

        public PurchaseGetMaterialIdRequest() { }
    }
}
