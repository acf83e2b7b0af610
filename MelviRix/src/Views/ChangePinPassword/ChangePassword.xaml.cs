/*
 * Code-behind for the change password page. It turns on the iOS safe area and, on hardware back,
 * lets applicants step back through the view model while other users leave through App.GoBack.
 */
using MelviRix.ViewModels.ChangePinPasswordViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.ChangePinPassword
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        public ChangePassword()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            ChangePasswordViewModel viewmodel = BindingContext as ChangePasswordViewModel;
            // As on ChangePin: applicants go back one step in the flow; everyone else leaves the page.
            if (viewmodel.IsApplicant)
            {
                viewmodel.BackCommand.Execute();
            }
            else
            {
                App.GoBack();
            }
            // Either way the press counts as handled, so the default pop never runs as well.
            return true;
        }
    }
}
