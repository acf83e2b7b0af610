/*
 * Builds the applicant document page from its compiled XAML and keeps its content inside the iOS
 * safe area, so system bars and screen cutouts do not cover it.
 */
using UXDivers.Artina.Shared;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.ApplicantDocument
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantDocumentView : ContentPage
    {
        public ApplicantDocumentView()
        {
            InitializeComponent();
            // This is a platform-specific setting, so only iOS applies it.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
