/*
 * Code-behind for a popup page whose layout comes from its compiled XAML and whose behaviour is
 * inherited from TempPopUp.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MelviRix.CustomControls.PopUp;

using ReactiveUI;
using Rg.Plugins.Popup.Pages;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfficePopUp : TempPopUp
    {
        public OfficePopUp()
        {
            // Builds the XAML-declared controls, so named elements are only usable after this
            // call.
            InitializeComponent();
        }
	}
}
