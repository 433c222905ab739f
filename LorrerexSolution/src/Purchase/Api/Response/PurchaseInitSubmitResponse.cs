/*
 * Returns a transaction number together with a map of purchase types.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseInitSubmitResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        public PurchaseInitSubmitResponse() { }
        public PurchaseInitSubmitResponse(bool success)
            : base(success)
        { }

        /// <summary>
        /// The map is created with the response, so callers can add entries at once without first
        /// creating it.
        /// </summary>
        public Dictionary<string, string> PurchaseTypes = new Dictionary<string, string>();
        public String TransNo { get; set; }

    }
}
