/*
 * Code-behind for a compiled XAML page that keeps its content in the iOS safe area. It lets the
 * view model handle the back button only for an applicant. Row taps are matched by ClassId to one
 * of three hidden pickers, which are focused so that their native dialogs open.
 */
using System;
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService.ApplicantSeaServices.SeaService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditApplicantSeaServiceDetail : ContentPage
    {
        public EditApplicantSeaServiceDetail()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            EditApplicantSeaServiceDetailViewModel myViewModel = this.BindingContext as EditApplicantSeaServiceDetailViewModel;
            // A non-applicant's back press is swallowed, because true is returned whether or not
            // BackCommand runs.
            if (myViewModel.IsApplicant)
            {
                myViewModel.BackCommand.Execute();
            }
            return true;
        }

        /// <summary>
        /// The rows carry ClassId "1" (Service From), "2" (Service To) and "3" (Engine Type);
        /// focusing the hidden picker opens its native dialog.
        /// </summary>
        private void Item_Tapped(object sender, EventArgs e)
        {
            string myId = (sender as StackLayout).ClassId;
            // A ClassId outside "1" to "3" matches no case, so that tap focuses nothing.
            switch (myId)
            {
                case "1":
                    ServiceFromPicker.Focus();
                    break;
                case "2":
                    ServiceToPicker.Focus();
                    break;
                case "3":
                    EnginePicker.Focus();
                    break;
            }
        }
    }
}
