/*
 * Wraps one LeaveParam object as its only payload, and it is null until assigned.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Leave.Api.Params;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class LeaveRequest : BaseRequest
    {
        public LeaveParam LeaveParam { get; set; }
    }
}
