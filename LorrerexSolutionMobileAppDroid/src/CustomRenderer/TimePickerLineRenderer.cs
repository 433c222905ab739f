/*
 * Android renderer that styles a TimePickerLine as an underlined field: it tints the native
 * control's background with the element's border color, colors the hint text, and fixes padding
 * and minimum height. Both lifecycle hooks cast the element to TimePickerLine and call Render, so
 * styling is applied when the control is created and again after any property change.
 */
using Android.OS;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Lorrerex.Solution.Mobile.App.Droid.CustomRenderer
{
    public class TimePickerLineRenderer : TimePickerRenderer
    {
        public TimePickerLineRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TimePicker> e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null || e.NewElement == null)
            {
                return;
            }

            // The attached TimePicker must be a TimePickerLine, because this direct cast throws
            // for any other type.
            var element = (TimePickerLine)Element;

            Render(element);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null || Element == null)
            {
                return;
            }

            var element = (TimePickerLine)Element;

            Render(element);
        }

        /// <summary>
        /// Lollipop and later recolor through the background tint list, and older versions use a
        /// SrcAtop color filter. Padding (10, 0, 10, 20) and minimum height 80 are raw pixels.
        /// </summary>
        private void Render(TimePickerLine element)
        {
            // Change Color
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                Control.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(element.BorderColor.ToAndroid());
            else
                Control.Background.SetColorFilter(element.BorderColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.SrcAtop);
            Control.SetHintTextColor(element.PlaceholderColor.ToAndroid());

            // Change padding and size
            Control.SetPadding(10, 0, 10, 20);
            Control.SetMinHeight(80);
        }
    }
}
