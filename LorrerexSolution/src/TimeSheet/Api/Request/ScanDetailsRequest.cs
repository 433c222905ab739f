/*
 * Extends BaseRequest with one ScanDetailsItem; ScanDetailsResponse adds no members beyond
 * BaseResponse.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class ScanDetailsRequest : BaseRequest
    {
        public ScanDetailsItem ScanDetailsItem { get; set; }
    }
}
