/*
 * Extends BaseRequest with EmpNo and WorkGroup strings and a WithAll flag that defaults to false.
 */
using Lorrerex.Solution.Api.Request;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class WorkGroupRequest: BaseRequest
    {
        public string EmpNo { get; set; }
        public string WorkGroup { get; set; }
        public bool WithAll { get; set; }
    }
}
