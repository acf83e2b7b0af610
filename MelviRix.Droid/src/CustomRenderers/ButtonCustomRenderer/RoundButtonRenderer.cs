/*
 * Registers RoundButtonRenderer as the Android renderer for RoundButton. Its overrides only call
 * the base ButtonRenderer, so the control is drawn as a standard Xamarin.Forms button.
 */
using Android.Content;
using Android.Graphics;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.Droid.CustomRenderers.ButtonCustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RoundButton), typeof(RoundButtonRenderer))]
namespace MelviRix.Droid.CustomRenderers.ButtonCustomRenderer
{
    public class RoundButtonRenderer : ButtonRenderer
    {
        public RoundButtonRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Drawing is left entirely to the base renderer.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);         
        }

    
    }
}
