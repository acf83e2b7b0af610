/*
 * Page built from compiled XAML that turns on the iOS safe area and hands hardware back presses to
 * App.GoBack.
 */
using MelviRix.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Payroll.SocialSecurityPayment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialSecurityPayment : ContentPage
    {
        public SocialSecurityPayment()
        {
            InitializeComponent();
            Xamarin.Forms.Page page = this;
            // Only iOS reads this setting; it keeps content clear of the notch and home indicator.
            page.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press handled, so the default page pop does not also run.
            return true;
        }
    }
}
