using System;
using MelviRix.ViewModels.ProfileViewModels.OtherInformationViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.Entities;
using MelviRix.Managers;
using Syncfusion.SfCalendar.XForms;
using MelviRix.CustomControls.Picker;

namespace MelviRix.Views.Profile.OtherInformationViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOtherInformation : ContentPage
    {

        public EditOtherInformation()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area so it stays clear of the status bar
            // and screen edges.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        protected override bool OnBackButtonPressed()
        {
            EditOtherInformationViewModel viewModel = (BindingContext as EditOtherInformationViewModel);
            // Only applicants get navigation back through the view model's BackCommand.
            if (((BindingContext as EditOtherInformationViewModel).IsApplicant))
            {
                viewModel.BackCommand.Execute();
            }
            // Always returning true consumes the hardware back press, so non-applicants stay on
            // this page.
            return true;
        }

        private void Item_Tapped(object sender, EventArgs e)
        {
            // The ClassId set on each tapped row, "1" to "6", selects which picker and arrow icon
            // to use.
            var classId = ((StackLayout)sender).ClassId;

            // These defaults mean an unknown ClassId still falls through to the preferred-position
            // picker.
            var iconLabel = this.FindByName<Label>("preferredPositionIcon");
            var picker = this.FindByName<Picker>("PreferredPositionPicker");
            var datepicker = this.FindByName<DatePicker>("AvailabilityPicker");

            switch (classId)
            {
                case "1":
                    iconLabel = this.FindByName<Label>("preferredPositionIcon");
                    picker = this.FindByName<Picker>("PreferredPositionPicker");
                    break;
                case "2":
                    iconLabel = this.FindByName<Label>("lowestPositionIcon");
                    picker = this.FindByName<Picker>("LowestPositionPicker");
                    break;
                case "3":
                    iconLabel = this.FindByName<Label>("AvailableFromIcon");
                    datepicker = this.FindByName<DatePicker>("AvailabilityPicker");
                    break;
                case "4":
                    iconLabel = this.FindByName<Label>("WorkExperienceIcon");
                    picker = this.FindByName<Picker>("WorkExperiencePicker");
                    break;
                case "5":
                    iconLabel = this.FindByName<Label>("CertificateIcon");
                    picker = this.FindByName<Picker>("CertificatePicker");
                    break;
                case "6":
                    iconLabel = this.FindByName<Label>("COCIssueDateIcon");
                    datepicker = this.FindByName<DatePicker>("COCIssueDatePicker");
                    break;
                default:
                    break;
            }
            // Rows "3" and "6" are dates and use a DatePicker; every other row uses a Picker.
            if (!classId.Equals("3") && !classId.Equals("6"))
            {
                picker.Focused += new EventHandler<FocusEventArgs>((ss, ee) =>
                {
                    // Turns the arrow to -90 degrees over 250 ms while the picker is open.
                    iconLabel.RotateTo(-90, 250);

                    picker.Unfocused += new EventHandler<FocusEventArgs>((ss1, ee1) =>
                    {
                        // Returns the arrow to 0 degrees when the picker closes.
                        iconLabel.RotateTo(0, 250);

                        picker.Focused -= new EventHandler<FocusEventArgs>((ss2, ee2) =>
                        {
                        });
                    });
                });

                picker.Focus();
            }
            else
            {
                // Date rows open their picker without rotating the arrow icon.
                datepicker.Focus();
            }
        }
    }
}
