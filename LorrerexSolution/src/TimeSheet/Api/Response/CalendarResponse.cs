/*
 * Returns calendar rows as an ObservableCollection of CalendarItem, whose change notifications let
 * bound lists follow additions and removals.
 */
using Lorrerex.Solution.Api.Response;
using System.Collections.ObjectModel;
using Lorrerex.Solution.TimeSheet.Api.Items;

namespace Lorrerex.Solution.TimeSheet.Api.Response
{
    public class CalendarResponse : BaseResponse
    {
        public ObservableCollection<CalendarItem> Calendars { get; set; }
    }
}
