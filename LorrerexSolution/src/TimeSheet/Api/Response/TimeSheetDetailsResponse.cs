/*
 * Extends BaseResponse with an ObservableCollection of ColumnItem, shaped like
 * OtReqDetailsResponse.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class TimeSheetDetailsResponse: BaseResponse
    {
        public ObservableCollection<ColumnItem> Columns { get; set; }
    }
}
