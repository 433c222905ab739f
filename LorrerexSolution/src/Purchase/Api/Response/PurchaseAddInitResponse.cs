/*
 * Returns a festive description string; the bool constructor passes the success flag on to the
 * base response.
 */
using System;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseAddInitResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public PurchaseAddInitResponse() { }
        public PurchaseAddInitResponse(bool success)
            : base(success)
        { }
        public String festive_desc { get; set; }

    }
}
