/*
 * Wraps a single LeaveDetailsParam, which carries every query value and is null unless set.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Leave.Api.Params;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class LeaveDetailsRequest : BaseRequest
    {
        public LeaveDetailsParam LeaveDetailsParam { get; set; }
    }
}
