using Lorrerex.Solution.Api.Items;

namespace Lorrerex.Solution.Api.Response
{
    /// <summary>
    /// How the server sets up one control of a page: shown, editable, its caption, value,
    /// maximum length and picker options.
    /// </summary>
    public class ControlItem
    {
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Label { get; set; }
        public object Value { get; set; }
        public string Value2 { get; set; }
        public string Length { get; set; }
        public PickerItem Picker { get; set; }
    }
}
