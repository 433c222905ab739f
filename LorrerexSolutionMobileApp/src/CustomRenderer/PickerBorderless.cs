/*
 * Picker subclass that adds no members and only provides a distinct type.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    public class PickerBorderless : Picker
    {
        public PickerBorderless()
        {
        }
    }
}
