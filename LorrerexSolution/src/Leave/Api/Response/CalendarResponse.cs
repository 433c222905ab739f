/*
 * Returns calendar entries as an ObservableCollection of LeaveDetailsItem, the same shape that
 * LeaveDetailsResponse uses.
 */
using System.Collections.ObjectModel;
using Lorrerex.Solution.Api.Response;
using Lorrerex.Solution.Leave.Api.Items;

namespace Lorrerex.Solution.Leave.Api.Response
{
    public class CalendarResponse : BaseResponse
    {
        public ObservableCollection<LeaveDetailsItem> Details { get; set; }
    }
}
