/*
 * Android renderer for MultiLineLabel. When the element's Lines is not -1, the native TextView is
 * allowed to wrap and is limited to that many lines.
 */
using Android.Content;
using MelviRix.CustomControls.CustomLabel;
using MelviRix.Droid.CustomRenderers.CustomLabel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(MultiLineLabel), typeof(CustomMultiLineLabelRenderer))]
namespace MelviRix.Droid.CustomRenderers.CustomLabel
{
    public class CustomMultiLineLabelRenderer : LabelRenderer
    {
        public CustomMultiLineLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            var result = (MultiLineLabel)Element;
            if (result != null && result.Lines != -1)
            {
                Control.SetSingleLine(false);
                Control.SetMaxLines(result.Lines);
            }
        }
    }
}
