/*
 * Extends BaseRequest with a single ScanItem property and no other members.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class ScanRequest : BaseRequest
    {
        public ScanItem ScanItem { get; set; }
    }
}
