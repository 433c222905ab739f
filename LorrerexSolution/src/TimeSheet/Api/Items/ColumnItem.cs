/*
 * Describes one screen column: its key, label and value, three flags (Editable, Disabled,
 * Mandatory) that default to false, and free-text ControlType and Category strings.
 */
using Lorrerex.Solution.Api.Items;
using Lorrerex.Solution.Shared.Core;

namespace Lorrerex.Solution.TimeSheet.Api.Items
{
    public class ColumnItem
    {
        public string Column { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Editable { get; set; }
        public bool Disabled { get; set; }
        public bool Mandatory { get; set; }
        public string ControlType { get; set; }
        public string Category { get; set; }
    }
}
