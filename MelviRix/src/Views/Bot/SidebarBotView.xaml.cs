/*
 * Builds a XAML page that, while visible, forces portrait orientation and makes Android resize the
 * window for the soft keyboard. It undoes both on disappearing, because these settings apply to
 * the whole app rather than to this page.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Bot
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SidebarBotView : ContentPage
    {
        public SidebarBotView()
        {
            InitializeComponent();
            // On iOS, content is inset to the safe area so it stays clear of the notch and home
            // indicator.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is an app-wide Application setting, so OnDisappearing has to switch it back.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            DependencyService.Get<Helpers.DeviceOrientaion.IOrientationHandler>().ForcePortrait();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Switches back to Pan so pages shown afterwards do not keep the Resize mode set in
            // OnAppearing.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
            DependencyService.Get<Helpers.DeviceOrientaion.IOrientationHandler>().ForceBothOrientaion();
        }
    }
}
