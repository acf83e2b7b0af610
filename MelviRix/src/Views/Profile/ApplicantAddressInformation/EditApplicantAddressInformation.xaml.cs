using System;
using MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Profile.ApplicantAddressInformation
{
    public partial class EditApplicantAddressInformation : ContentPage
    {

        #region -------------- Constructor ----------------

        public EditApplicantAddressInformation()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area so the floating buttons are not
            // hidden under the notch or home indicator.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        #endregion

        /// <summary>
        /// Returning true always consumes the hardware back press, so non-applicants stay on the
        /// page; only applicants are navigated away through BackCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as EditApplicantAddressInformationViewModel;
            // BindingContext must be an EditApplicantAddressInformationViewModel here, otherwise
            // the 'as' cast yields null and this line throws.
            if (viewModel.IsApplicant == true)
            {
                viewModel.BackCommand.Execute();
            }
            return true;
        }

        // Handle the label tap.
        void Label_Tapped(object sender, EventArgs e)
        {
            var tappedStack = (StackLayout)sender;         // Get the stack layout whose class id is matching of label, entry and picker. 
            var stackId = tappedStack.ClassId;             // Get the corresponding class id of the each stack.
            Label iconLabel = this.FindByName<Label>("lblHomeCountryIcon");     // Create label to rotate icon.
            Xamarin.Forms.Picker picker = this.FindByName<Xamarin.Forms.Picker>("pickerHomeCountry");       // Create picker to show dropdown.
            // The class ids "1", "2" and "3" must match the ClassId values on the home country,
            // closest airport and alternate airport stacks; any other id keeps the home country
            // defaults.
            switch (stackId)
            {
                case "1":
                    iconLabel = this.FindByName<Label>("lblHomeCountryIcon");
                    picker = this.FindByName<Xamarin.Forms.Picker>("pickerHomeCountry");
                    break;
                case "2":
                    iconLabel = this.FindByName<Label>("lblClosestAirportIcon");
                    picker = this.FindByName<Xamarin.Forms.Picker>("pickerClosestAirport");
                    break;
                case "3":
                    iconLabel = this.FindByName<Label>("lblAlternateAirportIcon");
                    picker = this.FindByName<Xamarin.Forms.Picker>("pickerAlternateAirport");
                    break;
            }
            // A new handler is attached on every tap, so repeated taps stack handlers and each
            // focus rotates the icon once per handler.
            picker.Focused += (ss, ee) =>                   // Rotates the icon 90 degree. 
            {
                iconLabel.RotateTo(-90, 250);
                picker.Unfocused += (ss1, ee1) =>            // Rotates the icon again to 90 degree when it is unfocused. 
                {
                    iconLabel.RotateTo(0, 250);
                    picker.Focused -= (ss2, ee2) => { };
                };
            };
            picker.Focus();     // Trigger the focus manually.

        }
    }



}
