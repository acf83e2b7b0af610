/*
 * Shows the PDF named by a PdfWebView's Uri inside a hosted PDF.js viewer page. GeneratePDF runs
 * on element attach and on each Uri change. It parses the query string into pairs and stores a
 * token value as a cookie for the document host. It then restricts file access from file URLs,
 * enables JavaScript, and loads the viewer with the URL-encoded document address as its file
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Android.Content;
using Android.Webkit;
using MelviRix.CustomControls.WebView;
using MelviRix.Droid.CustomRenderers.Webview;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PdfWebView), typeof(PdfWebViewRenderer))]

namespace MelviRix.Droid.CustomRenderers.Webview
{
    public class PdfWebViewRenderer : WebViewRenderer
    {
        public PdfWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                GeneratePDF();
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Control != null)
            {
                // Zoom controls are applied again on every property change while a native control
                // exists.
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.DisplayZoomControls = true;
            }
            if (e.PropertyName == "Uri")
            {
                GeneratePDF();
            }
            base.OnElementPropertyChanged(sender, e);
        }

        public void GeneratePDF()
        {
            PdfWebView ctrl = Element as PdfWebView;
            // An empty or null Uri loads nothing; a non-empty value must be an absolute URI, or
            // the Uri constructor throws.
            if (!string.IsNullOrEmpty(ctrl.Uri))
            {
                var url = new Uri(ctrl.Uri);
                // The doubled braces leave a literal {0} in the interpolated string, which
                // string.Format later fills with the encoded address.
                var viewerUrl = $"https://docstore.example/assets/pdfjs/web/viewer.html?file={{0}}";
                // "?id=1&token=t" gives id=1 and token=t. A part without '=' is skipped, a repeated
                // key keeps its last value, and a value is cut at its second '='.
                var splits = url.Query.Replace("?", "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('='));
                Dictionary<string, string> pairs = new Dictionary<string, string>();

                foreach (var s in splits)
                {
                    if (s.Length < 2)
                    {
                        continue;
                    }
                    pairs[s[0]] = s[1];
                }

                if (pairs.ContainsKey("token"))
                {
                    var cookieManager = CookieManager.Instance;
                    cookieManager.SetAcceptCookie(true);
                    // All cookies are cleared before the token cookie is set, so an older token
                    // cookie does not remain.
                    cookieManager.RemoveAllCookie();
                    var cookieValue = pairs["token"];
                    cookieManager.SetCookie("docstore.example", $"at={cookieValue}");
                }

                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                Control.Settings.AllowFileAccessFromFileURLs = false;
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.SetAppCacheEnabled(false);

                // Only the part before the first '&' is encoded, so a Uri ending in ?id=1&token=t
                // passes only ?id=1 to the viewer, and the token is sent only in the cookie.
                var encodedV = WebUtility.UrlEncode(ctrl.Uri.Split('&')[0]);
                Control.LoadUrl(string.Format(viewerUrl, encodedV));
            }
        } 
    }
}
