/*
 * Names the employee and the leave code whose entitlement is asked for.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class EntitlementRequest : BaseRequest
    {
        public string EmpNo { get; set; }
        public string LeaveCode { get; set; }
    }
}
