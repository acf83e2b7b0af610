/*
 * Page for an applicant's sea service that keeps content inside the iOS safe area and sends the
 * hardware back button to its view model.
 */
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService.ApplicantSeaServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantSeaService : ContentPage
    {
        public ApplicantSeaService()
        {
            InitializeComponent();
            // Keeps content clear of the iOS notch and home indicator.
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            ApplicantSeaServiceViewModel vm = BindingContext as ApplicantSeaServiceViewModel;

            // Only applicants run the view model's back handling; for anyone else the press does
            // nothing.
            if (vm.IsApplicant)
            {
                vm.BackCommand.Execute();
            }
            // Returning true always cancels the default page pop, so leaving happens only through
            // BackCommand.
            return true;
        }
    }
}
