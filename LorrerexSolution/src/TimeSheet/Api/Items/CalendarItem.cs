/*
 * Defines a calendar row, which extends TransactionItem with employee, work group, shift, weekday,
 * a nullable date and TimeText fields, and CalendarGroupItem, a titled list of such rows.
 */
using Lorrerex.Solution.Api.Items;
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class CalendarItem : TransactionItem
    {
        public int? Id { get; set; }
        public string EmpNo { get; set; }
        public string EmpName { get; set; }
        public string WorkGroup { get; set; }
        public string Shift { get; set; }
        public string WeekDay { get; set; }
        public DateTime? Date { get; set; }
        public string TimeText { get; set; }
    }

    /// <summary>
    /// CalendarGroupItem is itself a List&lt;CalendarItem&gt;, so rows are added straight to it;
    /// the parameterless constructor leaves Title and ShortTitle null.
    /// </summary>
    public class CalendarGroupItem : List<CalendarItem>
    {
        public CalendarGroupItem() { }
        public CalendarGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string ShortTitle { set; get; }
    }
}
