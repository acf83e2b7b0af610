/*
 * Page code-behind that fades its layout in on construction, blocks the back button, and turns an
 * icon label while the dial-code picker has focus.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAccount : ContentPage
    {
        public UpdateAccount()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            // Opacity starts at 0 so the FadeTo call animates from invisible to fully visible over
            // 1000 ms.
            this.ParentLayout.Opacity = 0;
            this.ParentLayout.FadeTo(1, 1000);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the page stays.
            return true;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        private void dialCode_Unfocused(object sender, FocusEventArgs e)
        {
            pickerDialCode.Unfocus();
            lblDialCodeIcon.RotateTo(0d);
        }

        private void stackDialCodeTap_Tapped(object sender, EventArgs e)
        {
            // The icon rotates to -90 degrees here and returns to 0 when the picker loses focus.
            pickerDialCode.Focus();
            lblDialCodeIcon.RotateTo(-90d);
        }
    }
}
