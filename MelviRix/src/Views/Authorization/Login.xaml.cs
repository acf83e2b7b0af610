/*
 * Code-behind for the login page. On construction it fades the root layout in over one second,
 * keeps content inside the iOS safe area and hides the navigation bar. While the page is visible
 * it locks the device to portrait through a platform orientation handler, and it lets both
 * orientations back in when the page goes away.
 */
using System;
using System.Threading.Tasks;
using MelviRix.Behaviours;
using MelviRix.Helpers;
using MelviRix.Helpers.DeviceOrientaion;
using Prism.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        #region Constructor

        public Login()
        {

            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // Opacity starts at 0 so the fade begins from invisible. FadeTo is not awaited, so the
            // constructor returns while the animation runs.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);

            SetValue(Xamarin.Forms.NavigationPage.HasNavigationBarProperty, false);
        }

        /// <summary>
        /// Call this before StartIntroAnimation, because that fade only shows if LoginContent
        /// starts at opacity 0.
        /// </summary>
        private void InitIntroAnimation()
        {
            SOLTAZOLogo.Opacity = 0;
            LoginContent.Opacity = 0;
        }

        private async Task StartIntroAnimation()
        {
            await LoginContent.FadeTo(1, 1000);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Undoes the portrait lock from OnAppearing so that later pages can rotate.
            DependencyService.Get<IOrientationHandler>().ForceBothOrientaion();
        }
        private async void SplashVideoPlayer_PlayFinished(object sender, EventArgs e)
        {
        }

        private async void SplashVideoPlayer_PlayStarted(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
