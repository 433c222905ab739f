/*
 * Android renderer that paints a vertical two-color gradient behind a StackGradient layout's
 * children. OnElementChanged copies the start and end colors from the attached element into
 * private properties, and DispatchDraw reads them on each draw, filling the canvas before the
 * children are drawn on top.
 */
using Android.Content;
using Android.Graphics;
using System;
using Lorrerex.Solution.Mobile.App.CustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Lorrerex.Solution.Mobile.App.Droid.CustomRenderer
{
    public class StackGradientRenderer : VisualElementRenderer<StackLayout>
    {
        public StackGradientRenderer(Context context) : base(context)
        {

        }

        private Xamarin.Forms.Color StartColor { get; set; }
        private Xamarin.Forms.Color EndColor { get; set; }

        protected override void DispatchDraw(Canvas canvas)
        {
            // The gradient runs from y 0 to the renderer's current height, so it stretches to the
            // layout's size. Mirror tiling only affects pixels outside that span.
            LinearGradient Gradient = new LinearGradient(0, 0, 0, Height, StartColor.ToAndroid(), EndColor.ToAndroid(), Shader.TileMode.Mirror);
            Paint paint = new Paint()
            {
                Dither = true,
            };
            paint.SetShader(Gradient);
            canvas.DrawPaint(paint);
            base.DispatchDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
        {
            base.OnElementChanged(e);
            // Colors are copied only when an element first attaches, not when one is replaced.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            // If the element is not a StackGradient, cp is null and the exception is swallowed, so
            // the colors stay unset.
            try
            {
                var cp = (e.NewElement as StackGradient);
                StartColor = cp.StartColor;
                EndColor = cp.EndColor;
            }
            catch (System.Exception)
            {

            }
        }
    }
}
