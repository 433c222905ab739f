/*
 * Models a titled list of overtime requests. The type is itself a List<OtReqItem>, so items are
 * added straight to it, while Title and ShortTitle label the group.
 */
using System.Collections.Generic;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class OtReqGroupItem : List<OtReqItem>
    {
        /// <summary>
        /// Leaves Title and ShortTitle null.
        /// </summary>
        public OtReqGroupItem()
        { }

        public OtReqGroupItem(string title, string shortTitle)
        {
            Title = title;
            ShortTitle = shortTitle;
        }

        public string Title { get; set; }
        public string ShortTitle { get; set; }
    }
}
