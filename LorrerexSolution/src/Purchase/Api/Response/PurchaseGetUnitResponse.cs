/*
 * Returns one unit string, held in a public field rather than a property.
 */
using System;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseGetUnitResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public String Unit;
        public PurchaseGetUnitResponse() { }
        public PurchaseGetUnitResponse(bool success)
            : base(success)
        { }
    }
}
