/*
 * A Xamarin.Forms page that intercepts the hardware back button, sending applicants through the
 * view model's BackCommand and everyone else through App.GoBack.
 */
namespace MelviRix.Views.ChangePinPassword {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PINVerification : global::Xamarin.Forms.ContentPage {

        public PINVerification() {
            this.InitializeComponent();
            // Keeps content inside the iOS safe area, clear of the notch and home indicator.
            global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<global::Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as MelviRix.ViewModels.ChangePinPasswordViewModels.PINVerificationViewModel;
            if (viewModel.IsApplicant)
            {
                viewModel.BackCommand.Execute();
            }
            else 
            {
                App.GoBack();
            }
            // Returning true marks the press as handled, so the default page pop doesn't also run.
            return true;
        }
    }
}
