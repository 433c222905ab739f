/*
 * Adds a single material id string to the base request fields.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseGetUnitRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string MaterialId { get; set; }
        public PurchaseGetUnitRequest() { }
    }
}
