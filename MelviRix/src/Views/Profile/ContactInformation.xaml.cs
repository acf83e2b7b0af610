/*
 * Contact-information page that uses the iOS safe area and takes over the hardware back button,
 * sending applicants through the view model's back command and everyone else through App.GoBack.
 */
using MelviRix.ViewModels.ProfileViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Profile
{
    public partial class ContactInformation : ContentPage
    {
        public ContactInformation()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The bound context must be a ContactInformationViewModel.
            var BindContext = BindingContext as ContactInformationViewModel;
            if (BindContext.IsApplicant)
            {
                BindContext.BackCommand.Execute();
            }
            else
            {
                App.GoBack();
            }
            // Returning true marks the press as handled, so Xamarin.Forms skips its default page
            // pop.
            return true;
        }
    }
}
