/*
 * Becomes the Android renderer for every Xamarin.Forms Label. Labels whose StyleId is
 * "FontSizeFit" get a ShrinkTextOnLayoutChangeListener on their TextView while the view is
 * attached to a window. The listener is removed again when the view is detached.
 */
using Android.Widget;
using MelviRix.Droid.CustomRenderers.CustomLabel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Label), typeof(CustomLabelRenderer))]
namespace MelviRix.Droid.CustomRenderers.CustomLabel
{
    public class CustomLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            if (Element.StyleId == "FontSizeFit")
            {
                var textView = Control;

                if (textView == null)
                {
                    return;
                }

                // The listener is stored in _listener so the same instance can be removed in
                // OnDetachedFromWindow.
                textView.AddOnLayoutChangeListener(_listener = new ShrinkTextOnLayoutChangeListener(textView));
            }
        }

        /// <summary>
        /// Holds the listener added in OnAttachedToWindow. It stays null for labels with any other
        /// StyleId.
        /// </summary>
        private ShrinkTextOnLayoutChangeListener _listener;

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            if (Element.StyleId == "FontSizeFit")
            {
                var textView = Control;

                if (textView == null)
                {
                    return;
                }

                // Removes exactly the instance added on attach, so a label attached again does not
                // end up with two listeners.
                textView.RemoveOnLayoutChangeListener(_listener);
            }
        }
    }
}
