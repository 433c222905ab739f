using System.Collections.Generic;

namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// A leave list with a heading, so a grouped list view can bind to it directly as one section.
    /// </summary>
    public class LeaveGroupItem : List<LeaveItem>
    {
        public LeaveGroupItem() { }
        public LeaveGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string ShortTitle { set; get; }
    }
}
