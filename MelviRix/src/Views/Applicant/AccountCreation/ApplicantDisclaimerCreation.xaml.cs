/*
 * Shows a disclaimer page that keeps content inside the iOS safe area, fades its layout in, hides
 * the navigation bar and ignores the back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.AccountCreation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantDisclaimerCreation : ContentPage
    {
        public ApplicantDisclaimerCreation()
        {
            this.InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            // Opacity starts at zero so the one-second fade to full visibility shows.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the hardware back button stays on this
            // page.
            return true;
        }
    }
}
