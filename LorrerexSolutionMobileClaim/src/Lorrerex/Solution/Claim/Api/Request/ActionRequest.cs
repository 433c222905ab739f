using System.Collections.Generic;
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Claim.Api.Request
{
    /// <summary>
    /// Approve, reject or delete the claims with these trans numbers.
    /// </summary>
    public class ActionRequest : BaseRequest
    {
        public string Action { get; set; }
        public string Reason { get; set; }
        public List<string> TransNos { get; set; }
    }
}
