/*
 * Returns a map of material ids together with a festive description string.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Purchase.Api.Response
{
    public class PurchaseGetMaterialIdResponse : Lorrerex.Solution.Api.Response.BaseResponse
    {
        /// <summary>
        /// The dictionary is created with the response, so it starts empty instead of null.
        /// </summary>
        public Dictionary<string, string> MaterialIds = new Dictionary<string, string>();

        public PurchaseGetMaterialIdResponse() { }
        public PurchaseGetMaterialIdResponse(bool success)
            : base(success)
        { }
        public String festive_desc { get; set; }

    }
}
