/*
 * Returns a RecalculateItem, which is created empty together with the response.
 */
using Lorrerex.Solution.Purchase.Api.Items;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseSelectResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public PurchaseSelectResponse() { }
        public PurchaseSelectResponse(bool success)
            : base(success)
        { }
        public RecalculateItem item = new RecalculateItem();
    }
}
