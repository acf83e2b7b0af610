/*
 * Code-behind for a page that edits basic personal details. It pads the page to the iOS safe area
 * and overrides the hardware back button so it goes through the view model. Tapped rows open their
 * pickers and rotate an arrow icon, which turns back when the picker closes. It checks the social
 * security entry after every keystroke and when the field loses focus. Each check reads the
 * nationality from the bound view model, runs its tests in order and stops at the first one that
 * fails, showing a red line and a message.
 */
using MelviRix.Common.CommonServices;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.ViewModels.ProfileViewModels.BasicInformationViewModels;

namespace MelviRix.Views.Profile.BasicInformationView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasicInformationEditView : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and reused by every social security check.
        /// </summary>
        ValidateService validateService;

        public BasicInformationEditView()
        {
            InitializeComponent();
            validateService = new ValidateService();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Returning true means the page handles the press itself, so default navigation never
        /// runs; the view model's BackCommand runs only when IsApplicant is set, and otherwise the
        /// press does nothing.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var vm = (BindingContext as BasicInformationEditViewModel);

            if (vm.IsApplicant)
            {
                vm.BackCommand.Execute();
            }

            return true;
        }

        private void NationalityPicker_Unfocused(object sender, FocusEventArgs e)
        {

        }

        private void MaritalStatusPicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Turns the arrow back to 0 degrees over 250 ms, undoing the -90 turn made when the
            // row was tapped.
            lblMaritalIcon.RotateTo(0, 250);
        }

        private void SexesPicker_Unfocused(object sender, FocusEventArgs e)
        {
            lblSexesIcon.RotateTo(0, 250);
        }

        private void DatePicker_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void entryLastName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void entryLastName_Unfocused(object sender, FocusEventArgs e)
        {

        }

        private void entryFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void entryFirstName_Unfocused(object sender, FocusEventArgs e)
        {
            
        }

        private void stackNationalityTap_Tapped(object sender, System.EventArgs e)
        {
        }

        private void stackMaritalTap_Tapped(object sender, System.EventArgs e)
        {
            // Turns the arrow to -90 degrees over 250 ms, then focuses the picker so it opens; the
            // Unfocused handler turns it back.
            lblMaritalIcon.RotateTo(-90, 250);
            MaritalStatusPicker.Focus();
        }

        private void stackBirthDateTap_Tapped(object sender, System.EventArgs e)
        {
            DatePicker.Focus();
        }

        private void stackSexTap_Tapped(object sender, System.EventArgs e)
        {
            lblSexesIcon.RotateTo(-90, 250);
            SexesPicker.Focus();
        }

        /// <summary>
        /// Updates lblSSIDError and lineSSID from entrySSID.Text, with Nationality choosing the
        /// length rule; each failing step returns early, so only the first failure's message is
        /// shown.
        /// </summary>
        private void ValidateSSID(string Nationality)
        {
            if (string.IsNullOrWhiteSpace(entrySSID.Text))
            {
                lblSSIDError.IsVisible = true;
                lineSSID.Color = Xamarin.Forms.Color.Red;
                lblSSIDError.Text = "Please enter a Social Security Number";
                return;
            }
            else
            {
                // Resets the line to its grey resting colour and hides the message before the next
                // checks run.
                lineSSID.Color = Xamarin.Forms.Color.FromHex("#8E8E8E");
                lblSSIDError.IsVisible = false;
            }

            // An empty entry never reaches this point, because the blank check above returns
            // first.
            if (!validateService.ValidateIsNumeric(entrySSID.Text))
            {
                lblSSIDError.IsVisible = true;
                lineSSID.Color = Xamarin.Forms.Color.Red;
                lblSSIDError.Text = "Please enter a valid Social Security No.";
                return;
            }

            if (!validateService.ValidateSSID(Nationality, entrySSID.Text))
            {
                // Only Norway (11) and Philippines (10) have a message here; for any other
                // nationality a failed check leaves the state cleared above, so nothing is shown.
                if (Nationality.Equals("Norway"))
                {
                    lblSSIDError.IsVisible = true;
                    lineSSID.Color = Xamarin.Forms.Color.Red;
                    lblSSIDError.Text = "Social Security No. should be 11 characters";
                    return;
                }
                else if (Nationality.Equals("Philippines"))
                {
                    lblSSIDError.IsVisible = true;
                    lineSSID.Color = Xamarin.Forms.Color.Red;
                    lblSSIDError.Text = "Social Security No. should be 10 characters";
                    return;
                }
            }
            else
            {
                lineSSID.Color = Xamarin.Forms.Color.FromHex("#8E8E8E");
                lblSSIDError.IsVisible = false;
            }
        }

        /// <summary>
        /// Runs on every keystroke, so the error follows the text as it is typed.
        /// </summary>
        private void entrySSID_TextChanged(object sender, TextChangedEventArgs e)
        {
            var vm = (BindingContext as BasicInformationEditViewModel);
            string Nationality = vm.Nationality;
            
            ValidateSSID(Nationality);
        }

        /// <summary>
        /// Checks again when the field loses focus, using the nationality current at that moment.
        /// </summary>
        private void entrySSID_Unfocused(object sender, FocusEventArgs e)
        {
            var vm = (BindingContext as BasicInformationEditViewModel);
            string Nationality = vm.Nationality;
            
            ValidateSSID(Nationality);
        }
    }
}
