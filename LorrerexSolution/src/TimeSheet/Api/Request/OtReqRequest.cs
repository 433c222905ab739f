/*
 * Extends BaseRequest with one OtReqParam property; OtReqResponse holds a collection of OtReqItem.
 */
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class OtReqRequest : BaseRequest
    {
        public OtReqParam OtReqParam { get; set; }
    }
}
