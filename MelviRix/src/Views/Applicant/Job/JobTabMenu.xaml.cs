/*
 * Page code-behind that keeps content in the iOS safe area and sends the hardware back button to
 * the bound view model's BackCommand.
 */
using MelviRix.ViewModels.ApplicantViewModels.JobViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobTabMenu : ContentPage
    {
        public JobTabMenu()
        {         
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);           
        }

        /// <summary>
        /// BindingContext must be a JobTabMenuViewModel before the back button is pressed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {           
            (BindingContext as JobTabMenuViewModel).BackCommand.Execute();
            // Returning true marks the press as handled, so the default page pop does not also
            // run.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
           
        }
    }
}
