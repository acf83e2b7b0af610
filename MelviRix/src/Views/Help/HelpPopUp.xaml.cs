/*
 * Help popup page built from its XAML layout that ignores the hardware back button.
 */
using MelviRix.CustomControls.CustomGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public HelpPopUp()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the default back handling never
            // runs for this popup.
            return true;
        }
    }
}
