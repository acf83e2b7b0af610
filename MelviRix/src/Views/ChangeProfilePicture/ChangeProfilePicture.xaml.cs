/*
 * Code-behind for a page that keeps content inside the iOS safe area and takes over the hardware
 * back button, sending applicants through the view model's back command and everyone else through
 * the app-wide back navigation.
 */
using MelviRix.Services;
using MelviRix.ViewModels.ChangeProfilePictureViewModels;
using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
namespace MelviRix.Views.ChangeProfilePicture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeProfilePicture : ContentPage
    {
        public ChangeProfilePicture()
        {
            InitializeComponent();
            Xamarin.Forms.Page page = this;
            page.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            var profileImageViewModel = BindingContext as ChangeProfilePictureViewModel;
            // Expects the binding context to be a ChangeProfilePictureViewModel.
            if (profileImageViewModel.IsApplicant)
            {
                (profileImageViewModel).BackCommand.Execute();
            }
            else
            {
                App.GoBack();
            }
            // Returning true marks the press as handled, so the default page pop does not also
            // run.
            return true;
        }
    }
}
