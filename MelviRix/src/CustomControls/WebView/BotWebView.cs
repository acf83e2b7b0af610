using Xamarin.Forms;

namespace MelviRix.CustomControls.WebView
{
    /// <summary>
    /// The chat-bot page; Page ("Login" or "SideMenu") chooses which bundled bot page the platform
    /// renderer loads.
    /// </summary>
    public class BotWebView : Xamarin.Forms.WebView
    {
        public static readonly BindableProperty PageProperty = BindableProperty.Create(
            nameof(Page), typeof(string), typeof(BotWebView), default(string));

        public string Page
        {
            get { return (string)GetValue(PageProperty); }
            set { SetValue(PageProperty, value); }
        }
    }
}
