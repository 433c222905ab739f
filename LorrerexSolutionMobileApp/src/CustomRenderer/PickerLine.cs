/*
 * Gives the Xamarin.Forms Picker two bindable colours, BorderColor and PlaceholderColor, each held
 * in its own BindableProperty so XAML, styles and bindings can set it; the accessors only read and
 * write those stores.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    /// <summary>
    /// Picker drawn as an underline in BorderColor, its hint in PlaceholderColor.
    /// </summary>
    public class PickerLine : Picker
    {
        /// <summary>
        /// Both properties default to Color.Default, the platform's own colour, until set.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PickerLine), Color.Default);

        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(PickerLine), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }
    }
}
