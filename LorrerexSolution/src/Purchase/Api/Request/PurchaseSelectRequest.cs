/*
 * Adds one request type string to the base request fields.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseSelectRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string request_type { get; set; }
        public PurchaseSelectRequest() { }
    }
}
