/*
 * Page code-behind that loads its XAML, keeps content within the iOS safe area, and passes back
 * presses to App.GoBack.
 */
using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressInformation : ContentPage
    {
        public AddressInformation()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press handled, so the default back action does not also
            // run.
            return true;

        }
    }
}
