/*
 * Code-behind for a page with two password entries that both start masked. Tapping either entry's
 * icon toggles that entry's masking and swaps its glyph, independently of the other entry. The
 * constructor sets the requirements text, fades the layout in over one second and hides the
 * navigation bar. The back button is swallowed.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.AccountCreation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantPasswordCreation : ContentPage
    {
        public ApplicantPasswordCreation()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            Password1IconText.Text = "\uF1D4";
            EntryPassword1.IsPassword = true;
            Password2IconText.Text = "\uF1D4";
            EntryPassword2.IsPassword = true;
            lblPasswordDisclaimer.Text = "This will be your password in eCrew and iLearn.\nIt should meet below requirements:\n* Minimum of 6 Characters;\n* at least 1 Numeric;\n* at least 1 special character";

            // Opacity is set to zero before FadeTo, so the layout animates from invisible to fully
            // shown over 1000 ms.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the back button does not pop this
            // page.
            return true;
        }

        void Password1ShowHideIcon_Tapped(object sender, EventArgs e)
        {
            // The glyph tracks IsPassword: F1D4 while masked and F1D5 while shown, matching the
            // state the constructor sets.
            if (EntryPassword1.IsPassword)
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
        void Password2ShowHideIcon_Tapped(object sender, EventArgs e)
        {
            if (EntryPassword2.IsPassword)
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
    }
}
