/*
 * Constructible view deriving from TempPopUp, with its content defined in XAML compiled at build
 * time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlagPopUp : CustomControls.PopUp.TempPopUp
    {
        public FlagPopUp()
        {
            // Builds the XAML-declared content; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
