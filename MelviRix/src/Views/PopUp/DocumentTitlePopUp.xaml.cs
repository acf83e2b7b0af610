/*
 * Popup view whose layout comes from its compiled XAML, built on the TempPopUp base control.
 */
using MelviRix.CustomControls.PopUp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentTitlePopUp : TempPopUp
    {
        public DocumentTitlePopUp()
        {
            // Builds the XAML-defined layout, so named elements from the markup are only usable
            // after this call.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
           
        }
    }
}
