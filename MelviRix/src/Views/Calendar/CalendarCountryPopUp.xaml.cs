/*
 * Code-behind for a popup deriving from TempPopUp, with its layout loaded from compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Syncfusion.SfCalendar.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarCountryPopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public CalendarCountryPopUp()
        {
            // Builds the XAML-declared elements, so named controls stay null until this call has
            // run.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }
    }
}
