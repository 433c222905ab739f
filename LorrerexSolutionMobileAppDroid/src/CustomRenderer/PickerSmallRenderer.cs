/*
 * Android renderer that gives a PickerSmall a compact look: fixed pixel padding, a minimum height
 * of 80, 12-unit text and a typeface loaded from the app's assets. The same Render step runs when
 * the native control is created and after every element property change, so these values override
 * anything set on the control in between.
 */
using Android.Content.Res;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.OS.Build;

namespace Lorrerex.Solution.Mobile.App.Droid.CustomRenderer
{
    public class PickerSmallRenderer : PickerRenderer
    {
        public PickerSmallRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            if (Control == null || Element == null || e.NewElement == null)
            {
                return;
            }

            var element = (PickerSmall)Element;

            Render(element);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null || Element == null)
            {
                return;
            }

            var element = (PickerSmall)Element;

            Render(element);
        }

        private void Render(PickerSmall element)
        {
            // Change padding and size
            Control.SetPadding(10, 0, 10, 20);
            // Minimum height is in pixels, so its physical size varies with screen density.
            Control.SetMinHeight(80);


            // Change typeface 
            Android.Graphics.Typeface font = Android.Graphics.Typeface.CreateFromAsset(Context.Assets, "OpenSans-Regular.ttf");
            // TextSize set this way is in scaled pixels, so it follows the user's font-size
            // setting. Render repeats the asset font lookup on every property change.
            Control.TextSize = 12;
            Control.SetTypeface(font, Android.Graphics.TypefaceStyle.Normal);
        }
    }
}
