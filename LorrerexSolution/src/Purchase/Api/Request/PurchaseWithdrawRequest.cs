/*
 * Adds a transaction number and a request type string to the base request fields.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseWithdrawRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string trans_no { get; set; }
        public string request_type { get; set; }
        public PurchaseWithdrawRequest() { }
    }
}
