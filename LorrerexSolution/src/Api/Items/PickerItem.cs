using System.Collections.Generic;

namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// The options of a picker and the index to preselect.
    /// </summary>
    public class PickerItem
    {
        public List<OptionItem> Options { get; set; } = new List<OptionItem>();
        public int SelectedIndex { get; set; } = -1;
    }
}
