/*
 * Shows a full-screen page that fades in its content, hides the navigation bar and ignores the
 * hardware back button.
 */
using MelviRix.CustomControls.ActivityIndicator;
using MelviRix.Resources;
using Plugin.Multilingual;
using System.Resources;
using UXDivers.Artina.Shared;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountActivationInfo : ContentPage
    {
        public AccountActivationInfo()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Starting at zero opacity makes the following one-second FadeTo animate from
            // invisible to fully shown.
            this.ParentLayout.Opacity = 0;
            this.ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);           
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }
    }
}
