/*
 * A list of TimeSheetItem rows that also carries a Title and ShortTitle; the parameterless
 * constructor leaves both null, the other constructor sets both.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class TimeSheetGroupItem : List<TimeSheetItem>
    {
        public TimeSheetGroupItem() { }
        public TimeSheetGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string ShortTitle { set; get; }
    }
}
