/*
 * Code-behind for the applicant document list page: it keeps content inside the iOS safe area and
 * routes the hardware back button to the view model's BackCommand.
 */
using MelviRix.ViewModels.ApplicantDocumentViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.ApplicantDocument
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantDocumentList : ContentPage
    {
        public ApplicantDocumentList()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ApplicantDocumentListViewModel).BackCommand.Execute();
            // Returning true stops the default pop, so BackCommand alone decides where back goes.
            return true;
        }
    }
}
