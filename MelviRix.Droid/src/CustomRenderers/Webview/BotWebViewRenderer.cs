/*
 * Shows a bundled bot HTML page in a transparent WebView and chooses the asset from the
 * BotWebView's Page value.
 */
using Android.Content;
using Android.Graphics;
using MelviRix.CustomControls.WebView;
using MelviRix.Droid.CustomRenderers.Webview;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BotWebView), typeof(BotWebViewRenderer))]

namespace MelviRix.Droid.CustomRenderers.Webview
{
    public class BotWebViewRenderer : WebViewRenderer
    {
        public BotWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                // The page is loaded again on each element change while a native control exists.
                ShowBot();
            }
        }

        private void ShowBot()
        {
            // For a plain WebView the cast yields null, so no page is loaded.
            BotWebView botWeb = Element as BotWebView;
            if(botWeb != null)
            {
                // Set before LoadUrl so the local page loads without universal access from file
                // URLs.
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                // Only "Login" and "SideMenu" load a page; any other value, including null, leaves
                // the view empty.
                switch (botWeb.Page)
                {
                    case "Login":
                        Control.LoadUrl(string.Format("file:///android_asset/WebView/Bot.html"));
                        break;
                    case "SideMenu":
                        Control.LoadUrl(string.Format("file:///android_asset/WebView/SideMenuBot.html"));
                        break;
                }
            }
        }

    }
}
