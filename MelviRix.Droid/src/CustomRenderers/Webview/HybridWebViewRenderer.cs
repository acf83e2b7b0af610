using Android.Content;
using Android.Webkit;
using Java.Interop;
using MelviRix.CustomControls.WebView;
using MelviRix.Droid.CustomRenderers.Webview;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]

namespace MelviRix.Droid.CustomRenderers.Webview
{
    /// <summary>
    /// Shows the element's HTML and lets its page call back: a tap calls invokeCSharpAction(data),
    /// which hands data to HybridWebView.InvokeAction through the jsBridge interface.
    /// </summary>
    public class HybridWebViewRenderer : WebViewRenderer
    {
        const string JavascriptFunction = "function invokeCSharpAction(data){jsBridge.invokeAction(data);}";

        public HybridWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (Control != null && e.NewElement != null)
            {
                Control.Settings.JavaScriptEnabled = true;
                Control.AddJavascriptInterface(new JSBridge(this), "jsBridge");
            }
        }

        protected override WebViewClient GetWebViewClient()
        {
            return new JavascriptWebViewClient(this);
        }

        /// <summary>
        /// Adds the script to each page once it has loaded, so the page's taps find it.
        /// </summary>
        class JavascriptWebViewClient : FormsWebViewClient
        {
            public JavascriptWebViewClient(HybridWebViewRenderer renderer) : base(renderer)
            {
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                view.EvaluateJavascript(JavascriptFunction, null);
            }
        }

        /// <summary>
        /// Called by the page's script on a background thread of the web view, where the element's
        /// action then runs.
        /// </summary>
        class JSBridge : Java.Lang.Object
        {
            readonly HybridWebViewRenderer _renderer;

            public JSBridge(HybridWebViewRenderer renderer)
            {
                _renderer = renderer;
            }

            [JavascriptInterface]
            [Export("invokeAction")]
            public void InvokeAction(string data)
            {
                (_renderer.Element as HybridWebView)?.InvokeAction(data);
            }
        }
    }
}
