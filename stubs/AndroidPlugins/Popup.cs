// Stand-in for Rg.Plugins.Popup's Android Popup.Init: shows each popup the popup stack pushes on
// the headless platform, above the other pages, and removes it when popped.
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Android;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context context, Bundle bundle)
        {
            if (IsInitialized)
                return;
            IsInitialized = true;
            PopupNavigation.Instance.Pushed += OnPushed;
            PopupNavigation.Instance.Popped += OnPopped;
            foreach (var page in PopupNavigation.Instance.PopupStack)
                Platform.AddPopup(page);
        }

        static void OnPushed(object sender, PopupNavigationEventArgs e) => Platform.AddPopup(e.Page);

        static void OnPopped(object sender, PopupNavigationEventArgs e) => Platform.RemovePopup(e.Page);
    }
}
