/*
 * Code-behind that only builds this pop-up's XAML layout, compiled at build time, on top of
 * TempPopUp.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public ConfirmationPopUp()
        {
            InitializeComponent();
        }
    }
}
