/*
 * StackLayout with plain StartColor and EndColor auto-properties, which are not bindable
 * properties.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    public class StackGradient : StackLayout
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }

    }
}
