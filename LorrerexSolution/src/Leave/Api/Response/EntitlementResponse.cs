/*
 * Returns a list of entitlement items. The bool constructor hands its flag to BaseResponse, while
 * the parameterless one takes the base default.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.Generic;
using Lorrerex.Solution.Leave.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Response
{
    public class EntitlementResponse : BaseResponse
    {
		public EntitlementResponse(){}
		public EntitlementResponse(bool success) : base(success) {}

        public List<EntitleItem> Entitlement { get; set; }
	}
}
