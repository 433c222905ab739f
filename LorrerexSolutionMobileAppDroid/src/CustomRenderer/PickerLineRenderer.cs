/*
 * Android renderer that styles a PickerLine as an underlined field: it tints the native control's
 * background with the element's border color, colors the hint text and sets fixed padding. Render
 * runs once the native control exists and again after every element property change, so the
 * element's current colors are always reapplied.
 */
using Android.Content.Res;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.OS;

namespace Lorrerex.Solution.Mobile.App.Droid.CustomRenderer
{
    public class PickerLineRenderer : PickerRenderer
    {
        public PickerLineRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null || e.NewElement == null)
            {
                return;
            }

            // Both hooks require the attached Picker to be a PickerLine, because this direct cast
            // throws for any other Picker type.
            var element = (PickerLine)Element;

            Render(element);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // No check on which property changed, so any change, including the selected item,
            // restyles the whole control.
            if (Control == null || Element == null)
            {
                return;
            }

            var element = (PickerLine)Element;

            Render(element);
        }



        /// <summary>
        /// On Lollipop and later the background tint list recolors the underline. Older versions
        /// apply the same color as a SrcAtop filter on the background drawable. Padding is in raw
        /// pixels: 10 left and right, 0 top, 20 bottom.
        /// </summary>
        private void Render(PickerLine element)
        {
            // Change Color
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                Control.BackgroundTintList = ColorStateList.ValueOf(element.BorderColor.ToAndroid());
            else
                Control.Background.SetColorFilter(element.BorderColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.SrcAtop);
            Control.SetHintTextColor(element.PlaceholderColor.ToAndroid());

            // Change padding and size
            Control.SetPadding(10, 0, 10, 20);
        }
    }
}
