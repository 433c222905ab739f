namespace Lorrerex.Solution.Leave.Api.Items
{
    /// <summary>
    /// One option of an approver picker.
    /// </summary>
    public class LstItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
