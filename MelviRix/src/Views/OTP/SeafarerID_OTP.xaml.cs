/*
 * Full-screen ID entry page that hides the navigation bar, ignores the back button and picks its
 * ID placeholder from the bound view model on each appearance.
 */
using MelviRix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MelviRix.ViewModels.OTPViewModels;

namespace MelviRix.Views.OTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeafarerID_OTP : ContentPage
    {
        public SeafarerID_OTP()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            var viewModel = BindingContext as SeafarerID_OTPViewModel;
            var _messageHelper = new MessageHelper();
            // Applicants get a fixed prompt; everyone else gets the text looked up by message key.
            if(viewModel.IsApplicant)
            {
                entryID.Placeholder = "Enter Applicant ID";
            }
            else
            {
                entryID.Placeholder = _messageHelper.GetMessage("FORGOT_PIN_INPUT_LABEL_001"); 
            }
            
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }
    }
}
