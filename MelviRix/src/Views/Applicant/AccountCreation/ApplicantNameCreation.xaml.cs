/*
 * Builds a page that fades its layout in over one second, keeps content inside the iOS safe area,
 * hides the navigation bar and ignores the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.AccountCreation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantNameCreation : ContentPage
    {
        public ApplicantNameCreation()
        {
            InitializeComponent();
		    On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			// Starting at zero opacity lets the unawaited FadeTo run from invisible while the
			// constructor returns.
			ParentLayout.Opacity = 0;
			ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Returning true marks the press as handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Do nothing
            return true;
        }
    }
}
