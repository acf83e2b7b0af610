/*
 * Login page that fades in without a navigation bar, stays portrait while visible, and shows a
 * privacy statement popup each time it appears until the app properties hold a FirstStartUp key.
 */
using System;
using MelviRix.Helpers.DeviceOrientaion;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace MelviRix.Views.Authorization.LoginViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginUserTypeOptions : ContentPage
    {
        public LoginUserTypeOptions()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Starts transparent so the unawaited FadeTo animates it to opaque over one second.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
            if (!Xamarin.Forms.Application.Current.Properties.ContainsKey("FirstStartUp"))
            {
                await PopupNavigation.Instance.PushAsync(new PrivacyStatement());
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Undoes the portrait lock from OnAppearing so later pages can rotate.
            DependencyService.Get<IOrientationHandler>().ForceBothOrientaion();
        }
    }
}
