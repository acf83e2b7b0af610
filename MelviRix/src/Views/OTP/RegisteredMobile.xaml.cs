/*
 * Page whose constructor builds its compiled XAML layout, keeps content within the iOS safe area
 * and hides the navigation bar, while the back button override stops the user leaving by going
 * back.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.OTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisteredMobile : ContentPage
    {
        public RegisteredMobile()
        {
            InitializeComponent();
            // Keeps content clear of the iOS notch and home indicator.
            On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        #region Overridden Methods

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so the page is not popped.
            return true;
        }

        void stackDialCodeTap_Tapped(object sender, System.EventArgs e)
        {
        }

        void pickerDialCode_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }

        #endregion
    }
}
