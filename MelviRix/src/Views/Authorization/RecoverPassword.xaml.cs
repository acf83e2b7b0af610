/*
 * Sets up a page with two masked password entries and a list of password rules, fades the layout
 * in and hides the navigation bar. Tapping either icon toggles its entry between masked and plain
 * text and swaps the glyph, keeping glyph and state paired.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Authorization
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoverPassword : ContentPage
    {
        public RecoverPassword()
        {
            // Must run first, because the named controls used below are null until the XAML is
            // loaded.
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            Password1IconText.Text = "\uF1D4";
            EntryPassword1.IsPassword = true;
            Password2IconText.Text = "\uF1D4";
            EntryPassword2.IsPassword = true;
            lblPasswordDisclaimer.Text = "This will be your password in eCrew and iLearn.\n" +
                                         "It should meet below requirements:\n" +
                                         "* Minimum of 6 Characters;\n" +
                                         "* at least 1 Numeric;\n" +
                                         "* at least 1 special character";

            // Starting at 0 makes the layout fade in over 1000 ms; FadeTo is not awaited.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so hardware back does not leave this
            // page.
            return true;
        }

        void Password2ShowHideIcon_Tapped(object sender, EventArgs e)
        {
            // The glyph follows IsPassword, so icon and masking stay in step.
            if (EntryPassword2.IsPassword == true)
            {
                Password2IconText.Text = "\uF1D5";
                EntryPassword2.IsPassword = false;
            }
            else
            {
                Password2IconText.Text = "\uF1D4";
                EntryPassword2.IsPassword = true;
            }
        }

        /// <summary>
        /// Same toggle for the first entry.
        /// </summary>
        void Password1ShowHideIcon_Tapped(object sender, EventArgs e)
        {
            if (EntryPassword1.IsPassword == true)
            {
                Password1IconText.Text = "\uF1D5";
                EntryPassword1.IsPassword = false;
            }
            else
            {
                Password1IconText.Text = "\uF1D4";
                EntryPassword1.IsPassword = true;
            }
        }
    }
}
