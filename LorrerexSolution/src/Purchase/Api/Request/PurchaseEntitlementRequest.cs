/*
 * Adds a request type and an eligibility method string to the base request fields.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseEntitlementRequest : BaseRequest
    {
        public string RequestType { get; set; }
        public string EligibleMtd { get; set; }
        public PurchaseEntitlementRequest() { }
    }
}
