namespace Lorrerex.Solution.EEA.Api.Items
{
    /// <summary>
    /// One form type offered in the type picker: Key is sent to the server, Value is shown.
    /// </summary>
    public class ItemType
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
