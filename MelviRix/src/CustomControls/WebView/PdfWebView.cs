using System;
using Xamarin.Forms;

namespace MelviRix.CustomControls.WebView
{
    /// <summary>
    /// Shows the PDF at Uri; the platform renderer opens it in a PDF viewer page and reloads it
    /// when Uri changes.
    /// </summary>
    public class PdfWebView : Xamarin.Forms.WebView
    {
        /// <summary>
        /// Raised by a platform renderer that reports the document's loading itself.
        /// </summary>
        public event EventHandler LoadStarted;
        public event EventHandler LoadFinished;

        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            nameof(Uri), typeof(string), typeof(PdfWebView), default(string));

        public static readonly BindableProperty IsUserApplicantProperty = BindableProperty.Create(
            nameof(IsUserApplicant), typeof(bool), typeof(PdfWebView), false);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public bool IsUserApplicant
        {
            get { return (bool)GetValue(IsUserApplicantProperty); }
            set { SetValue(IsUserApplicantProperty, value); }
        }
    }
}
