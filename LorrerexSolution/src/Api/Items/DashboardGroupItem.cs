/*
 * A list of dashboard items that also carries a title and short title, so a grouped list can show
 * it as one group.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Items
{
    public class DashboardGroupItem : List<DashboardItem>
    {
        public DashboardGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }

        public string Title { get; set; }
        public string ShortTitle { get; set; }
    }
}
