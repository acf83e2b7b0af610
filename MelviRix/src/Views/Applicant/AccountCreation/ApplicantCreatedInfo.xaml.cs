/*
 * Shows a confirmation page once an applicant account exists, fading its content in and hiding the
 * navigation bar, while blocking the back button.
 */
using MelviRix.CustomControls.IconRenderer;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Applicant.AccountCreation
{
    public partial class ApplicantCreatedInfo : ContentPage
    {
        public ApplicantCreatedInfo()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);

            ApplicantAccountCreatedIcon.Text = "\uf17c";
            lblAccountCreatedDisclaimer.Text = "Account is successfully\ncreated.";

            // Starting at zero opacity makes the one-second FadeTo run from fully invisible.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays.
            return true;
        }
    }
}
