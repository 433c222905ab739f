/*
 * Extends BaseResponse with an ObservableCollection of ColumnItem, the same shape as
 * TimeSheetDetailsResponse.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class OtReqDetailsResponse: BaseResponse
    {
        public ObservableCollection<ColumnItem> Columns { get; set; }
    }
}
