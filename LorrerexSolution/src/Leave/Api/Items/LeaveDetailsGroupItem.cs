using System.Collections.Generic;

namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// The leave days of one date, headed by the date (Title) and its week day (SubTitle).
    /// </summary>
    public class LeaveDetailsGroupItem : List<LeaveDetailsItem>
    {
        public LeaveDetailsGroupItem() { }
        public LeaveDetailsGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string SubTitle { set; get; }
        public string ShortTitle { set; get; }
    }
}
