namespace Lorrerex.Solution.Api.Items
{
    /// <summary>
    /// One picker option: the text shown and the value sent back.
    /// </summary>
    public class OptionItem
    {
        public string Text { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
