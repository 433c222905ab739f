using System.Collections.Generic;

namespace Lorrerex.Solution.Hris.Api.Items
{
    /// <summary>
    /// A festival loan list with a heading, so a grouped list view can bind to it directly as one
    /// section.
    /// </summary>
    public class FestivalLoanGroupItem : List<FestivalLoanItem>
    {
        public FestivalLoanGroupItem() { }
        public FestivalLoanGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string ShortTitle { set; get; }
    }
}
