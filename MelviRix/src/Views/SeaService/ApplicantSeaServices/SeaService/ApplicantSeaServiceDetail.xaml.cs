/*
 * Code-behind for a XAML detail page that keeps content inside the iOS safe area and handles the
 * hardware back button through its view model instead of the default navigation.
 */
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService.ApplicantSeaServices.SeaService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantSeaServiceDetail : ContentPage
    {
        public ApplicantSeaServiceDetail()
        {
            InitializeComponent();
            // Keeps content clear of the iOS notch and home indicator; other platforms ignore this
            // setting.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            var model = this.BindingContext as ApplicantSeaServiceDetailViewModel;
            // The view model's back command runs only for applicants; other users stay on the
            // page.
            if (model.IsApplicant)
            {
                model.BackCommand.Execute();
            }
            
            // Returning true always consumes the back press, so the platform never pops the page
            // by itself.
            return true;
        }
    }
}
