/*
 * Code-behind for an appointment-rescheduling popup: tapping the date or time area opens the
 * matching picker, and typing in the comment editor updates a countdown of remaining characters,
 * which starts at 250.
 */
namespace MelviRix.Views.PopUp {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Xamarin.Forms;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AppointmentReschedulePopUp : MelviRix.CustomControls.PopUp.TempPopUp {

        public AppointmentReschedulePopUp() {
            this.InitializeComponent();
            txtCounter.Text = string.Format("{0}", 250);
        }

        private void AppointmentDate_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker makes it open its selection dialog, so the tapped area acts as
            // the picker's trigger.
            SelectedAppointmentDatePicker.Focus();
        }

        private void Time_Tapped(object sender, EventArgs e)
        {
            TimeAppointmentPicker.Focus();
        }

        private void editorComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Remaining characters are 250 minus the current length, e.g. 240 typed characters
            // show 10.
            var count = 250 - editorComment.Text.Length;
            txtCounter.Text = string.Format("{0}", count);
            // Red appears only when the count is exactly zero; every other value stays grey.
            txtCounter.TextColor = count.Equals(0) ? Color.Red : Color.FromHex("#B7B7B7");
        }
    }
}
