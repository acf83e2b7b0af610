/*
 * Code-behind for a compiled XAML page that keeps its content inside the iOS safe area and passes
 * the hardware back button to the bound view model's BackCommand.
 */
using MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile.ApplicantAddressInformation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantAddressInformation : ContentPage
    {
        public ApplicantAddressInformation()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model returns the applicant to the tab of the menu it came from.
            (this.BindingContext as ApplicantAddressInformationViewModel)?.BackCommand.Execute();
            // Returning true cancels the default pop, so only BackCommand moves away; with no
            // matching BindingContext the press does nothing.
            return true;
        }
    }
}
