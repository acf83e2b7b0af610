/*
 * Code-behind for a popup page built on TempPopUp; the constructor loads its XAML-compiled layout.
 */
using MelviRix.CustomControls.PopUp;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AirportsPopUp : TempPopUp
    {
        public AirportsPopUp()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
