/*
 * XAML page that keeps iOS content inside the safe area and routes back presses through the app's
 * own navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile.OtherInformationViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherInformation : ContentPage
    {
        public OtherInformation()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the platform skips its default back
            // action.
            return true;
        }
    }
}
