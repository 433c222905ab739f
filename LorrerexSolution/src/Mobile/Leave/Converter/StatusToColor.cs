using Lorrerex.Solution.Mobile.App.Converter;

namespace Lorrerex.Solution.Mobile.Leave.Converter
{
    /// <summary>
    /// Leave status text to badge colour, by the app's status colours.
    /// </summary>
    public class StatusToColor : StringToColor
    {
    }
}
