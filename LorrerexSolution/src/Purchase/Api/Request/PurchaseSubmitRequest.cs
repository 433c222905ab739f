/*
 * Wraps one PurchaseItem header; item is null until a caller assigns it.
 */
using Lorrerex.Solution.Purchase.Api.Items;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseSubmitRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public PurchaseItem item { get; set; }
        public PurchaseSubmitRequest() { }
    }
}
