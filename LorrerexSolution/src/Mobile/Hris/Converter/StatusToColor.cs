namespace Lorrerex.Solution.Mobile.Hris.Converter
{
    /// <summary>
    /// Colours a loan's status text: the app's StringToColor.
    /// </summary>
    public class StatusToColor : App.Converter.StringToColor
    {
    }
}
