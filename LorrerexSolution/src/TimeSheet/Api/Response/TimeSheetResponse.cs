/*
 * Extends BaseResponse with an ObservableCollection of TimeSheetItem rows and an InOutParam
 * string; both stay null unless they are assigned.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class TimeSheetResponse : BaseResponse
    {
        public ObservableCollection<TimeSheetItem> TimeSheet { get; set; }
        public string InOutParam { get; set; }
    }
}
