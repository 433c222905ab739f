namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// A translation: Key is the text or control name, Text its translation. LanguageControls
    /// entries also carry the control Type (PageTitle, Label, Button).
    /// </summary>
    public class LanguageItem
    {
        public string Type { get; set; }
        public string Key { get; set; }
        public string Text { get; set; }
    }
}
