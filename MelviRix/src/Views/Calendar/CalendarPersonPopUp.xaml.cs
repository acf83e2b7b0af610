/*
 * Code-behind for a pop-up derived from TempPopUp, whose XAML is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPersonPopUp : CustomControls.PopUp.TempPopUp
    {
        public CalendarPersonPopUp()
        {
            // Loads the XAML-declared controls, so named elements stay null until this call.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {

        }
    }
}
