/*
 * Code-behind for a page that loads its compiled XAML, keeps its content inside the iOS safe area,
 * and sends hardware back presses to App.GoBack.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.HomeAllotment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeAllotmentView : ContentPage
    {
        public HomeAllotmentView()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }
        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the platform skips its own back
            // navigation.
            return true;
        }

    }
}
