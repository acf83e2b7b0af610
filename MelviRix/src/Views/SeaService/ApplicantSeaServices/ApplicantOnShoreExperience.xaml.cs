/*
 * Code-behind for a compiled XAML page that keeps its content in the iOS safe area and lets the
 * bound view model handle the hardware back button.
 */
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService.ApplicantSeaServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantOnShoreExperience : ContentPage
    {
        public ApplicantOnShoreExperience()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            ApplicantOnShoreExperienceViewModel vm = BindingContext as ApplicantOnShoreExperienceViewModel;

            // BackCommand runs only when IsApplicant is set; otherwise the press is swallowed,
            // because true is returned in both cases.
            if (vm.IsApplicant)
            {
                vm.BackCommand.Execute();
            }
            return true;
        }
    }
}
