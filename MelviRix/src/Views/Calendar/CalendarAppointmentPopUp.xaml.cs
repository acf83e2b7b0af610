/*
 * Code-behind for a popup derived from TempPopUp, with no logic beyond loading its compiled XAML.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarAppointmentPopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public CalendarAppointmentPopUp()
        {
            // Builds the controls declared in the XAML; without it the popup shows nothing.
            InitializeComponent();
        }
    }
}
