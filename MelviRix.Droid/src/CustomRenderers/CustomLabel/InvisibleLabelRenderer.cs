/*
 * Android renderer for InvisibleLabel. It copies the element's IsVisibleItem into IsVisible once
 * when the element is attached and again after every property change.
 */
using Android.Content;
using MelviRix.CustomControls.CustomLabel;
using MelviRix.Droid.CustomRenderers.CustomLabel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(InvisibleLabel), typeof(InvisibleLabelRenderer))]
namespace MelviRix.Droid.CustomRenderers.CustomLabel
{
    public class InvisibleLabelRenderer : LabelRenderer
    {
        public InvisibleLabelRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var ext = (InvisibleLabel)Element as InvisibleLabel;
            if (ext == null)
                return;
            // Setting IsVisible raises another property change, which runs this handler again.
            // Xamarin.Forms raises no change when the value is already equal, so the chain stops
            // there.
            Element.IsVisible = ext.IsVisibleItem;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var ext = (InvisibleLabel)Element as InvisibleLabel;
            if (ext == null)
                return;
            Element.IsVisible = ext.IsVisibleItem;
        }
    }
}
