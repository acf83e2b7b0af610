/*
 * Code-behind for a build-time-compiled XAML content view that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.ProvidentFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Summary : ContentView
    {
        public Summary()
        {
            // Builds the view from its XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
