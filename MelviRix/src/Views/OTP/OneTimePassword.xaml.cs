/*
 * Code-behind for a XAML page that builds its compiled layout, hides the navigation bar and keeps
 * content inside the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.OTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneTimePassword : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OneTimePassword"/> class.
        /// </summary>
        public OneTimePassword()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Adds padding on iOS so content stays clear of the status bar and screen notches;
            // other platforms ignore this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }
    }
}
