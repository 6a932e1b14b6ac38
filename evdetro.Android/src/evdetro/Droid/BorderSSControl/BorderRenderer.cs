/*
 * Android renderer for BoxView that turns on custom drawing whenever its element changes.
 */
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace evdetro.Droid.BorderSSControl
{
    public class BorderRenderer : VisualElementRenderer<BoxView>
    {
        public BorderRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            // Clearing will-not-draw and invalidating makes Android call Draw.
            SetWillNotDraw(false);
            Invalidate();
        }

        public override void Draw(Canvas canvas)
        {

        }

        /// <summary>
        /// Rounds up: 0.5 gives 127.5, then 128.
        /// </summary>
        private int ConvertTo255ScaleColor(double color)
        {
            return (int)System.Math.Ceiling(color * 255.0);
        }
    }
}
