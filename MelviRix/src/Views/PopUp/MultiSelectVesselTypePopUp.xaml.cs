/*
 * Code-behind for a XAML popup derived from TempPopUp; its constructor builds the layout declared
 * in the compiled XAML.
 */
using System;
using MelviRix.CustomControls.PopUp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiSelectVesselTypePopUp : TempPopUp
    {
        public MultiSelectVesselTypePopUp()
        {
            // Named elements from the XAML exist only after this call, so code using them must
            // come after it.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
