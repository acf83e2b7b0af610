/*
 * Draws a rounded outline over the standard Android frame for DoodleHeadFrame, taking its colour
 * from OutlineColor and its curve from CornerRadius; the element-change override only forwards to
 * the base renderer.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using MelviRix.CustomControls;
using MelviRix.CustomControls.FrameCustom;
using MelviRix.Droid.CustomRenderers.FrameCustom;

[assembly: ExportRenderer(typeof(DoodleHeadFrame), typeof(DroidFrameCustomRenderer))]
namespace MelviRix.Droid.CustomRenderers.FrameCustom
{
    public class DroidFrameCustomRenderer : FrameRenderer
    {
        public DroidFrameCustomRenderer(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);

            using (var paint = new Paint())
            {
                using (var rect = new RectF(0, 0, canvas.Width, canvas.Height))
                {
                    paint.SetStyle(Paint.Style.Stroke);
                    paint.Color = Element.OutlineColor.ToAndroid();
                    paint.StrokeWidth = 2;

                    // Both radii are doubled, so a CornerRadius of 8 gives 16-pixel corner arcs;
                    // the rectangle spans the whole canvas, so half of the 2-pixel stroke falls
                    // outside the edges.
                    canvas.DrawRoundRect(rect, Element.CornerRadius * 2, Element.CornerRadius * 2, paint);
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
        }
    }
}
