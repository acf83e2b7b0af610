/*
 * Code-behind for a page that edits an on-shore experience entry, with two date pickers and a
 * category picker. Tapping a row uses the row's ClassId to pick the control to open and focus.
 * Opening the category picker also turns its icon label while the picker has focus. The hardware
 * back button is routed to the bound view model instead of the default navigation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels;

namespace MelviRix.Views.SeaService.ApplicantSeaServices.OnShoreExperience
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditApplicantOnShoreExperience : ContentPage
    {
        public EditApplicantOnShoreExperience()
        {
            InitializeComponent();

            // Keeps the page content inside the iOS safe area, clear of the status bar and notch.
            On<iOS>().SetUseSafeArea(true);            
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = (BindingContext as EditApplicantOnShoreExperienceViewModel);
            // BindingContext must be an EditApplicantOnShoreExperienceViewModel here, or vm is
            // null.
            if (vm.IsApplicant)
            {
                vm.BackCommand.Execute();
            }
            // Returning true consumes the press, so the page is never popped by the system; it
            // leaves only through BackCommand, and only when IsApplicant is true.
            return true;
        }

        void Item_Tapped(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            var controlId = stackLayout.ClassId;
            // These defaults point at the category controls, so any ClassId other than "1" or "2",
            // including an unmatched one, opens the category picker.
            var iconLabel = this.FindByName<Label>("lblCategoryIcon");
            var picker = this.FindByName<Xamarin.Forms.Picker>("CategoryPicker");
            var dp = this.FindByName<Xamarin.Forms.DatePicker>("ServiceFromPicker");

            switch (controlId)
            {
                case "1":
                    iconLabel = this.FindByName<Label>("lblServiceFromIcon");
                    dp = this.FindByName<Xamarin.Forms.DatePicker>("ServiceFromPicker");
                    break;
                case "2":
                    iconLabel = this.FindByName<Label>("lblServiceToIcon");
                    dp = this.FindByName<Xamarin.Forms.DatePicker>("ServiceToPicker");
                    break;
                case "3":
                    iconLabel = this.FindByName<Label>("lblCategoryIcon");
                    picker = this.FindByName<Xamarin.Forms.Picker>("CategoryPicker");
                    break;
                default:
                    break;
            }

            if (!controlId.Equals("1") && !controlId.Equals("2"))
            {
                picker.Focused += (ss, ee) =>
                {
                    // The icon turns to -90 degrees over 250 ms on focus and back to 0 on unfocus.
                    iconLabel.RotateTo(-90, 250);

                    picker.Unfocused += (ss1, ee1) =>
                    {
                        iconLabel.RotateTo(0, 250);

                        picker.Focused -= (ss2, ee2) =>
                        {

                        };
                    };
                };
                picker.Focus();
            }
            else
            {
                dp.Focus();
            }
        }
    }
}
