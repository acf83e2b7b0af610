/*
 * Code-behind for a popup built on TempPopUp, whose layout comes from XAML compiled at build time
 * and loaded in the constructor.
 */
using MelviRix.CustomControls.PopUp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentTypesPopUp : TempPopUp
    {
        public DocumentTypesPopUp()
        {
            // Builds the XAML-defined elements, so they exist only after this call.
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
        }
    }
}
