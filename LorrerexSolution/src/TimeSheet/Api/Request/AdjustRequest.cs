/*
 * Request type that extends BaseRequest with a single AdjustItem as its payload.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class AdjustRequest : BaseRequest
    {
        public AdjustItem AdjustItem { get; set; }
    }
}
