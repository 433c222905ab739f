using System.Collections.Generic;

namespace Lorrerex.Solution.Purchase.Api.Items
{
    /// <summary>
    /// A purchase request list with a heading, so a grouped list view can bind to it directly as
    /// one section.
    /// </summary>
    public class PurchaseGroupItem : List<PurchaseItem>
    {
        public PurchaseGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }
        public string Title { set; get; }
        public string ShortTitle { set; get; }
    }
}
