/*
 * Shows a full-screen page that fades its content in over one second, hides the navigation bar and
 * ignores the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.AccountCreation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantHighestCertificate : ContentPage
    {


        public ApplicantHighestCertificate()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
            // Opacity starts at zero so FadeTo animates the layout into view; the animation isn't
            // awaited, so the constructor returns at once.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);



        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the back button never pops this
            // page.
            return true;
        }
    }
}
