/*
 * Code-behind for the add-appointment page. It turns on the iOS safe area, routes hardware back to
 * BackCommand, and forwards taps on the mode, date and time rows to their pickers.
 */
using System;
using MelviRix.ViewModels.CalendarViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarAddAppointment : ContentPage
    {
        public CalendarAddAppointment()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CalendarAddAppointmentViewModel).BackCommand.Execute();
            // True marks the press as handled, so the platform does not also pop the page.
            return true;
        }

        // The pickers are hidden; focusing one opens its native dialog.
        private void TxnMode_Tapped(object sender, EventArgs e)
        {
            TxnModePicker.Focus();
        }

        private void AppointmentDate_Tapped(object sender, EventArgs e)
        {
            SelectedAppointmentDatePicker.Focus();
        }

        private void Time_Tapped(object sender, EventArgs e)
        {
            TimeAppointmentPicker.Focus();
        }
    }
}
