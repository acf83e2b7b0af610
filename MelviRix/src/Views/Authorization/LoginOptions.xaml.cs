/*
 * A login options page that fades its content in over one second with the navigation bar hidden
 * and the iOS safe area applied, and holds the device in portrait only while the page is showing.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.Helpers.DeviceOrientaion;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginOptions : ContentPage
    {
        public LoginOptions()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Opacity is zeroed first so the fade starts from fully hidden.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this,false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Lifts the portrait lock set in OnAppearing when another page takes over.
            DependencyService.Get<IOrientationHandler>().ForceBothOrientaion();
        }
    }
}
