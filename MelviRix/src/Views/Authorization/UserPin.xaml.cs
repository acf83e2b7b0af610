/*
 * Shows a full-screen PIN page kept inside the iOS safe area with no navigation bar, and ignores
 * the hardware back button so it cannot be left by going back.
 */
using MelviRix.Common.Constants;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserPin : ContentPage
    {

        public UserPin()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// Returning true marks the press as handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Disabled back button on hard back call
            return true;
        }
    }
}
