/*
 * Code-behind for a compiled XAML page that keeps its content in the iOS safe area. It sends the
 * back button to the view model only for an applicant, and turns taps on the date rows into focus
 * on hidden date pickers.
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
    public partial class AddApplicantSeaService : ContentPage
    {
        public AddApplicantSeaService()
        {
            InitializeComponent();
            this.On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            AddApplicantSeaServiceViewModel myViewModel = this.BindingContext as AddApplicantSeaServiceViewModel;
            // When IsApplicant is false, the back press is consumed and nothing happens, since the
            // method returns true either way.
            if (myViewModel.IsApplicant)
            {
                myViewModel.BackCommand.Execute();
            }
            return true;
        }

        /// <summary>
        /// The date rows carry ClassId "1" (Service From) and "2" (Service To); focusing the
        /// hidden date picker opens the native date dialog.
        /// </summary>
        private void Item_Tapped(object sender, EventArgs e)
        {
            string myId = (sender as StackLayout).ClassId;
            // Only "2" selects ServiceToPicker; every other ClassId, such as "1" or "3", opens
            // ServiceFromPicker.
            Xamarin.Forms.DatePicker myDatePicker = myId.Equals("2") ? ServiceToPicker : ServiceFromPicker;
            myDatePicker.Focus();
        }
    }
}
