/*
 * Page that loads its XAML-defined layout, keeps content inside the iOS safe area, and sends
 * hardware back presses to App.GoBack.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NextOfKinDetailedView : ContentPage
    {
        public NextOfKinDetailedView()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }
        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the default back navigation does not
            // also run after App.GoBack.
            return true;
        }
    }
}
