/*
 * Code-behind for a page that adds an applicant's on-shore experience. It turns on iOS safe-area
 * insets, sends the back button to the view model's BackCommand, and opens a date picker or the
 * category picker when a row is tapped. The tapped row's ClassId picks the control, and the
 * category picker's icon rotates while the picker is open.
 */
using System;
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.SeaService.ApplicantSeaServices.OnShoreExperience
{
    public partial class AddApplicantOnShoreExperience : ContentPage
    {
        public AddApplicantOnShoreExperience()
        {
            InitializeComponent();
            // Keeps the content clear of the iOS screen edges; the setting applies only on iOS.
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            AddApplicantOnShoreExperienceViewModel myViewModel = this.BindingContext as AddApplicantOnShoreExperienceViewModel;
            if (myViewModel.IsApplicant)
            {
                myViewModel.BackCommand.Execute();
            }
            // Returning true marks the press as handled, so the system never pops the page. The
            // page is left only through BackCommand, when IsApplicant is true.
            return true;
        }

        private void Item_Tapped(object sender, EventArgs e)
        {

            string myId = (sender as StackLayout).ClassId;
            Label iconLabel = this.FindByName<Label>("lblCategoryIcon");

            Xamarin.Forms.Picker myPicker = this.FindByName<Xamarin.Forms.Picker>("CategoryPicker");
            Xamarin.Forms.DatePicker myServicefromPicker = this.FindByName<Xamarin.Forms.DatePicker>("ServiceFromPicker");

            // "1" selects the from-date picker, "2" the to-date picker and "3" the category
            // picker. Any other ClassId keeps the defaults above and goes to the category branch.
            switch (myId)
            {
                case "1":
                    {
                        iconLabel = this.FindByName<Label>("lblServiceFromIcon");
                        myServicefromPicker = this.FindByName<Xamarin.Forms.DatePicker>("ServiceFromPicker");
                        break;
                    }
                case "2":
                    {
                        iconLabel = this.FindByName<Label>("lblServiceToIcon");
                        myServicefromPicker = this.FindByName<Xamarin.Forms.DatePicker>("ServiceToPicker");
                        break;
                    }
                case "3":
                    {
                        iconLabel = this.FindByName<Label>("lblCategoryIcon");
                        myPicker = this.FindByName<Xamarin.Forms.Picker>("CategoryPicker");
                        break;
                    }
            }
            if (myId.Equals("1") || myId.Equals("2"))
            {
                myServicefromPicker.Focus();
            }
            else
            {
              // picker open/close state on button click
                myPicker.Focused += (ss, ee) =>
                {
                    // Turns the icon -90 degrees over 250 ms while the list is open, and the
                    // Unfocused handler turns it back.
                    iconLabel.RotateTo(-90, 250);
                    myPicker.Unfocused += (ss1, ee1) =>
                    {
                        iconLabel.RotateTo(0, 250);
                        myPicker.Focused -= (ss2, ee2) => { };
                    };

                };
                myPicker.Focus();
            }
        }

    }
}
