using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Claim.Api.Params;

namespace Lorrerex.Solution.Claim.Api.Request
{
    /// <summary>
    /// The claim to read travels in ClaimDetailParam.
    /// </summary>
    public class ClaimDetailRequest : BaseRequest
    {
        public ClaimDetailParam ClaimDetailParam { get; set; }
    }
}
