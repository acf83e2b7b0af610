/*
 * Lets shared code reload an ExtendedWebview's page: it subscribes to the element's Refresh event
 * and calls Reload on the native web view.
 */
using Android.Content;
using MelviRix.CustomControls.WebView;
using MelviRix.Droid.CustomRenderers.Webview;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedWebview), typeof(ExtendedWebviewRenderer))]

namespace MelviRix.Droid.CustomRenderers.Webview
{
    public class ExtendedWebviewRenderer : WebViewRenderer
    {
        public ExtendedWebviewRenderer(Context context) : base(context)
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                InitializeCommands((ExtendedWebview)e.NewElement);
            }
        }

        void InitializeCommands(ExtendedWebview element)
        {
            element.Refresh += () =>
            {
                // The null check covers a Refresh raised after the native control is gone.
                Control?.Reload();
            };
        }
    }
}
