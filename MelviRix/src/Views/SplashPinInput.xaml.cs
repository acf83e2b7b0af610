/*
 * Hides the splash player and login content, then fades the login content in over five seconds;
 * nothing here makes the splash player visible again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPinInput : ContentPage
    {
        public SplashPinInput()
        {
            InitializeComponent();
            InitIntroAnimation();
            // Not awaited, so the constructor returns while the fade still runs.
            StartAnimation();
            
        }
        void InitIntroAnimation()
        {
            
            SplashPlayer.Opacity = 0;
            LoginContent.Opacity = 0;
        }

        async void StartAnimation()
        {
            await LoginContent.FadeTo(1, 5000);
        }
    }
}
