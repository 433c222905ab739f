/*
 * Returns entitlement figures: last month's balance, entitlement, forfeit, year-to-date
 * entitlement, approved, draft and balance.
 */
using System;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseEntitlementResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public PurchaseEntitlementResponse() { }
        public PurchaseEntitlementResponse(bool success)
            : base(success)
        { }

        /// <summary>
        /// Every figure is a string, so a caller must parse it before doing any arithmetic; each
        /// one is null when unset.
        /// </summary>
        public String LastMonthBalance { get; set; }
        public String Entitlement { get; set; }
        public String Forfeit { get; set; }
        public String YtdEntitlement { get; set; }
        public String Approved { get; set; }
        public String Draft { get; set; }
        public String Balance { get; set; }

    }
}
