using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Claim.Api.Params;

namespace Lorrerex.Solution.Claim.Api.Request
{
    /// <summary>
    /// The filter values travel in ClaimParam.
    /// </summary>
    public class ClaimRequest : BaseRequest
    {
        public ClaimParam ClaimParam { get; set; }
    }
}
