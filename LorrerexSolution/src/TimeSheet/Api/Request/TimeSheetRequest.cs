/*
 * Extends BaseRequest with a TimeSheetParam and a separate EmpNo string, which is null unless set.
 */
using Lorrerex.Solution.Api.Params;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Params;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class TimeSheetRequest : BaseRequest
    {
        public TimeSheetParam TimeSheetParam { get; set; }
        public string EmpNo { get; set; }
    }
}
