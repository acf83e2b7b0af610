using System;
using Xamarin.Forms;

namespace MelviRix.CustomControls.WebView
{
    /// <summary>
    /// A web view showing an HTML string, whose page can call back into the app: the action
    /// registered with RegisterAction runs with the data the page sends (InvokeAction).
    /// </summary>
    public class HybridWebView : Xamarin.Forms.WebView
    {
        private Action<string> _action;

        public static readonly BindableProperty HtmlProperty = BindableProperty.Create(
            nameof(Html), typeof(string), typeof(HybridWebView), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((HybridWebView)bindable).Source = new HtmlWebViewSource { Html = (string)newValue ?? string.Empty });

        public string Html
        {
            get { return (string)GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        public void RegisterAction(Action<string> callback)
        {
            _action = callback;
        }

        public void InvokeAction(string data)
        {
            _action?.Invoke(data);
        }
    }
}
