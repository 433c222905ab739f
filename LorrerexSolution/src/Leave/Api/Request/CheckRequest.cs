/*
 * Carries only the integer Id of the record to check, on top of BaseRequest.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.Leave.Api.Request
{
    public class CheckRequest : BaseRequest
    {
        public int Id { get; set; }
    }
}
