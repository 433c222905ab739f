/*
 * Asks for the leave codes of an employee, and WithAll is a plain flag that is false when unset.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class LeaveCodeRequest : BaseRequest
    {
        public string EmpNo { get; set; }
        public string LeaveCode { get; set; }
        public bool WithAll { get; set; }
    }
}
