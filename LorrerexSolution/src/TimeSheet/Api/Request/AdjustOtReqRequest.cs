/*
 * Extends BaseRequest with an AdjustOtReqItem together with the ShiftItem it applies to.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class AdjustOtReqRequest : BaseRequest
    {
        public AdjustOtReqItem AdjustOtReqItem { get; set; }
        public ShiftItem Shift { get; set; }
    }
}
