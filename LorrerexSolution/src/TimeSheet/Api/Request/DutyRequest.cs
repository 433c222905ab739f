/*
 * Extends BaseRequest with a list of CalendarItem rows, the same row type that CalendarResponse
 * returns.
 */
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.TimeSheet.Api.Items;
using Lorrerex.Solution.TimeSheet.Api.Params;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Request
{
    public class DutyRequest : BaseRequest
    {
        public List<CalendarItem> Calendars { get; set; }
    }
}
