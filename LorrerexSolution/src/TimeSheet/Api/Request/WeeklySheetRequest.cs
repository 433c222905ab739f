/*
 * Extends BaseRequest with one WeeklySheetParam property; WeeklySheetResponse returns
 * WeeklySheetItem rows.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class WeeklySheetRequest : BaseRequest
    {
        public WeeklySheetParam WeeklySheetParam { get; set; }
    }
}
