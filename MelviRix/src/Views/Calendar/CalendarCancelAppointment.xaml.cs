/*
 * Code-behind for a compiled-XAML page where tapping the appointment date opens a date picker.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarCancelAppointment : ContentPage
    {
        public CalendarCancelAppointment()
        {
            // Builds the XAML elements, so SelectedAppointmentDatePicker exists before any tap
            // handler uses it.
            InitializeComponent();
        }

        void AppointmentDate_Tapped(object sender, EventArgs e)
        {
            // Focusing a DatePicker opens its platform date dialog.
            SelectedAppointmentDatePicker.Focus();
        }

        void Time_Tapped(object sender, EventArgs e)
        {
        }
    }
}
