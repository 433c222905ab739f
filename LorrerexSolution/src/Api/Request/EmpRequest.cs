/*
 * Sends employee query parameters and whether photos should come back with the results.
 */
using Lorrerex.Solution.Api.Params;

namespace Lorrerex.Solution.Api.Request
{
    public class EmpRequest : BaseRequest
    {
        public EmpParam EmpParam { get; set; }
        public bool RequirePhoto { get; set; }
    }
}
