/*
 * Adds a request type string and an action string to the base request fields.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseValidateRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string request_type { get; set; }
        public string action { get; set; }
        public PurchaseValidateRequest() { }
    }
}
