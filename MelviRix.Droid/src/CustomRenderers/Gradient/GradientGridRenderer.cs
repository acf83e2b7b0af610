/*
 * Fills a GradientGrid's background with a horizontal linear gradient from its start colour to its
 * end colour, then lets the base renderer draw the child views on top of it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using MelviRix.CustomControls.Gradient;
using MelviRix.Droid.CustomRenderers.Gradient;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientGrid), typeof(GradientGridRenderer))]
namespace MelviRix.Droid.CustomRenderers.Gradient
{
    public class GradientGridRenderer : VisualElementRenderer<GradientGrid>
    {
        public GradientGridRenderer(Context context) : base(context)
        {

        }

        protected override void DispatchDraw(Canvas canvas)
        {
            // The gradient runs from x=0 to the view's width along y=0, so the colour changes only
            // from left to right; Mirror tiling reflects it beyond that span.
            LinearGradient gradient = new LinearGradient(0, 0, Width, 0, Element.StartColor.ToAndroid(), Element.EndColor.ToAndroid(), Shader.TileMode.Mirror);
            Paint paint = new Paint { Dither = true, AntiAlias = true };
            paint.SetShader(gradient);
            canvas.DrawPaint(paint);
            base.DispatchDraw(canvas);
        }
    }
}
