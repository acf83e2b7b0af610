/*
 * Code-behind for a compiled XAML popup based on TempPopUp; it only loads its markup.
 */
using MelviRix.CustomControls.PopUp;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NationalityPopUp: TempPopUp
    {
        public NationalityPopUp()
        {
            // Builds the controls declared in the XAML; without this call the popup is empty.
            InitializeComponent();
        }
    }
}
