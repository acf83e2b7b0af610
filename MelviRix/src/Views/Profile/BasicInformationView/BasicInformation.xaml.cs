/*
 * Page that keeps its content inside the iOS safe area and takes over the back button, sending
 * applicants through the view model's back command and everyone else through the app's shared back
 * navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Profile.BasicInformationView
{
    public partial class BasicInformation : ContentPage
    {
        public BasicInformation()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            var viewmodelObj = this.BindingContext as MelviRix.ViewModels.ProfileViewModels.BasicInformationViewModel;

            if (viewmodelObj.IsApplicant == true)
            {
                viewmodelObj.BackCommand.Execute();
            }
            else
            {
                App.GoBack();
            }
            // Returning true marks the press as handled, so Xamarin.Forms does not also pop the
            // page itself.
            return true;
        }
    }
}
