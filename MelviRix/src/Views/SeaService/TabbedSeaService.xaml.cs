/*
 * Tabbed page whose hardware back button is routed to App.GoBack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedSeaService : TabbedPage
    {
        public TabbedSeaService()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press handled, so the platform's default back navigation is
            // skipped.
            return true;
        }
    }
}
