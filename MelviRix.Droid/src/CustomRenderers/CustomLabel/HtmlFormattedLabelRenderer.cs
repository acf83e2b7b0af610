/*
 * Android renderer for HtmlFormattedLabel. When an element is attached, its Text is parsed as HTML
 * and the resulting styled text is shown in the native TextView.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using MelviRix.CustomControls.CustomLabel;
using MelviRix.Droid.CustomRenderers.CustomLabel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HtmlFormattedLabel), typeof(HtmlFormattedLabelRenderer))]
namespace MelviRix.Droid.CustomRenderers.CustomLabel
{
    public class HtmlFormattedLabelRenderer : LabelRenderer
    {
        public HtmlFormattedLabelRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            var Label = (HtmlFormattedLabel)Element;
            if (Label == null)
                return;
            // From Android N (API 24) on, FromHtml takes a mode. Legacy mode gives the same result
            // as the older one-argument overload, which is used on earlier versions.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                // Null text is treated as an empty string. Text is read only here, so later
                // changes to Text are not parsed again by this renderer.
                Control.SetText(Html.FromHtml((Label.Text ?? string.Empty).ToString(), FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
            }
            else
            {
                Control.SetText(Html.FromHtml((Label.Text ?? string.Empty).ToString()), TextView.BufferType.Spannable);
            }
        }
    }
}
