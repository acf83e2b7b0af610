/*
 * Shows a page that, while visible, locks the device to portrait and makes the Android window
 * resize around the soft keyboard, then switches to pan mode and allows both orientations once the
 * page disappears. On iOS the content is kept inside the safe area.
 */
using MelviRix.Helpers.DeviceOrientaion;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BotViewer : ContentPage
    {
        public BotViewer()
        {
            this.InitializeComponent();
            // Safe-area insets keep iOS content clear of notches and system bars.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This setting belongs to the whole application, not the page, so OnDisappearing must
            // reset it.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
            DependencyService.Get<IOrientationHandler>().ForcePortrait();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Writes fixed values (Pan, both orientations) rather than whatever was set before
            // this page appeared.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Pan);
            DependencyService.Get<IOrientationHandler>().ForceBothOrientaion();
        }
    }
}
