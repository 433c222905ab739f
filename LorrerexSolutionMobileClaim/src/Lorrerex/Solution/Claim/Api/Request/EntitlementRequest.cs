using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Claim.Api.Request
{
    /// <summary>
    /// Asks for the claim entitlements of one employee.
    /// </summary>
    public class EntitlementRequest : BaseRequest
    {
        public string EmpNo { get; set; }
    }
}
