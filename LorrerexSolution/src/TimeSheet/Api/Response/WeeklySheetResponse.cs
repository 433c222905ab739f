/*
 * Extends BaseResponse with WeeklySheetItem rows, FromPeriod and ToPeriod strings, and a Periods
 * field that, unlike the other members, starts as a new PickerItem rather than null.
 */
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.TimeSheet.Api.Items;
using System.Collections.ObjectModel;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class WeeklySheetResponse : BaseResponse
    {
        public ObservableCollection<WeeklySheetItem> WeeklySheet { get; set; }
        public PickerItem Periods = new PickerItem();
        public string FromPeriod { get; set; }
        public string ToPeriod { get; set; }
    }
}
