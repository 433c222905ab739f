namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    /// <summary>
    /// EntryLine that neither corrects nor suggests words, for ids and addresses.
    /// </summary>
    public class EntryLineAutoCorrectOff : EntryLine
    {
        public EntryLineAutoCorrectOff()
        {
            IsSpellCheckEnabled = false;
            IsTextPredictionEnabled = false;
        }
    }
}
