/*
 * Extends BaseRequest with a single CalendarParam property and no other members.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class CalendarRequest : BaseRequest
    {
        public CalendarParam CalendarParam { get; set; }
    }
}
