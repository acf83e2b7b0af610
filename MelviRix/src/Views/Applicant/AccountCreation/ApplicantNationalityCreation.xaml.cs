/*
 * Code-behind for an applicant registration page that asks for nationality and birth date. The
 * constructor loads the XAML, enables the iOS safe area, hides the navigation bar, fades the root
 * layout in and caps the birth date picker's latest date. On Android, each size change unfocuses
 * the picker and reapplies that cap. The hardware back press is swallowed, and tapping the date
 * row focuses the picker.
 */
using System;
using System.Resources;

using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.Helpers;
using MelviRix.Common;
using MelviRix.Common.Common;
using ItemConstants = MelviRix.Common.Common.ItemConstants;
using MelviRix.CustomControls.EntryControl;
using UXDivers.Artina.Shared;
using XFShapeView;
using MelviRix.CustomControls.ActivityIndicator;

namespace MelviRix.Views.Applicant.AccountCreation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApplicantNationalityCreation : ContentPage
    {
        public ApplicantNationalityCreation()
		{
			InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            // this is a work-around, which will ensure the next Fade-in can be scheduled
            ParentLayout.Opacity = 0;
            // Fade-in of the ParentalLayout Grid is scheduled (Fade-in, duration 1s)
            ParentLayout.FadeTo(1, 1000);

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            //Here Set DatePicker Properties
            BirthDatePicker.MaximumDate = ItemConstants.StandardConstants.DefaultMaxDateApplicantRegistration;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Skips calls made before layout has a real size, which arrive as -1.
            if (width == -1 || height == -1)
                return;
            
            if (Device.RuntimePlatform == Device.Android)
            {
                BirthDatePicker.Unfocus();
                BirthDatePicker.MaximumDate = ItemConstants.StandardConstants.DefaultMaxDateApplicantRegistration;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button never leaves this
            // page.
            return true;
        }

        private void NationalityChoose_Tapped(object sender, EventArgs e)
        {
            
        }

        private void StackBirthDatePicker_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its date selector, so the whole surrounding row acts as
            // the picker.
            BirthDatePicker.Focus();
        }
    }
}
