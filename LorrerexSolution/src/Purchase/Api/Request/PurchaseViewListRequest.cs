/*
 * Adds a transaction id, which is held as a string here but as an int in
 * PurchaseDetailItem.TransId.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Purchase.Api.Request
{
    public class PurchaseViewListRequest : Lorrerex.Solution.Api.Request.BaseRequest
    {
        public string trans_id { get; set; }
        public PurchaseViewListRequest() { }
    }
}
