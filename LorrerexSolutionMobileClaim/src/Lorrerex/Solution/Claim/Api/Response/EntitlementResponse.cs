using System.Collections.Generic;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Claim.Api.Items;

namespace Lorrerex.Solution.Claim.Api.Response
{
    /// <summary>
    /// One entry per claim code.
    /// </summary>
    public class EntitlementResponse : BaseResponse
    {
        public List<EntitlementItem> Entitlement { get; set; }
    }
}
