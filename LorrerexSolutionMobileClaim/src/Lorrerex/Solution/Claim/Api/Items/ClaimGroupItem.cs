using System.Collections.Generic;

namespace Lorrerex.Solution.Claim.Api.Items
{
    /// <summary>
    /// A claim list with a heading, so a grouped list view can bind to it directly as one section.
    /// </summary>
    public class ClaimGroupItem : List<ClaimItem>
    {
        public ClaimGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string ShortTitle { set; get; }
    }
}
