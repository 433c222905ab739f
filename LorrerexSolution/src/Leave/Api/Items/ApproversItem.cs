using System.Collections.Generic;

namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// One approver (or cover duty) picker of the apply page: its caption, its options and the
    /// value chosen before.
    /// </summary>
    public class ApproversItem
    {
        public string Description { get; set; }
        public List<LstItem> Data { get; set; }
        public string SelectedValue { get; set; }
    }
}
