/*
 * Code-behind for a compiled XAML page that turns on the iOS safe area and passes the hardware
 * back button to the bound view model.
 */
using System.Resources;

using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.Resources;
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels;

namespace MelviRix.Views.SeaService.ApplicantSeaServices.OnShoreExperience
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantOnShoreExperienceDetail : ContentPage
    {
        public ApplicantOnShoreExperienceDetail()
        {
            InitializeComponent();

            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        #region --Override Methods--
        protected override bool OnBackButtonPressed()
        {
            var model = this.BindingContext as ApplicantOnShoreExperienceDetailViewModel;

            // Only applicants get back navigation; for anyone else the press is still consumed
            // below.
            if (model.IsApplicant)
                model.BackCommand.Execute();

            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
        #endregion
    }
}
