/*
 * Popup page whose constructor loads its XAML, turns on the iOS safe area and marks its view model
 * as not for an applicant, while blocking back-button dismissal.
 */
using MelviRix.CustomControls.PopUp;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyStatement : TempPopUp
    {
        public PrivacyStatement()
        {
            // This must run first because the view model cast below reads the BindingContext that
            // the XAML sets.
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            (this.BindingContext as ViewModels.PrivacyStatementViewModel).IsApplicant = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // close this popup.
            return true;
        }
    }
}
