/*
 * Code-behind for a PIN-change page that enables the iOS safe area and routes the back button
 * through its view model or App navigation.
 */
using MelviRix.ViewModels.ChangePinPasswordViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.ChangePinPassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePin : ContentPage
    {
        public ChangePin()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        protected override bool OnBackButtonPressed()
        {
            ChangePinViewModel viewmodel = BindingContext as ChangePinViewModel;
            // Applicants leave through the view model's BackCommand; everyone else goes through
            // App.GoBack.
            if (viewmodel.IsApplicant)
            {
                viewmodel.BackCommand.Execute();
            }
            else
            {
                App.GoBack();
            }
            // Returning true suppresses the default back navigation, so only the branch above
            // moves the user.
            return true;
        }
  
    }
}
