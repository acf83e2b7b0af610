/*
 * A content page that keeps its layout inside the iOS safe area and hands back-button presses to
 * App.GoBack.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace MelviRix.Views.Settings
{
    public partial class PrivacyPolicy : ContentPage
    {
        public PrivacyPolicy()
        {
            InitializeComponent();

            Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the platform does not also run its own
            // back navigation.
            return true;
        }
    }
}
