/*
 * Gives the Xamarin.Forms Entry a bindable BorderColor, held in its BindableProperty so XAML,
 * styles and bindings can set it.
 */
using Xamarin.Forms;

namespace Lorrerex.Solution.Mobile.App.CustomRenderer
{
    /// <summary>
    /// Entry drawn as an underline in BorderColor.
    /// </summary>
    public class EntryLine : Entry
    {
        /// <summary>
        /// Unset, it reads Color.Default, the platform's own colour.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(EntryLine), Color.Default);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
