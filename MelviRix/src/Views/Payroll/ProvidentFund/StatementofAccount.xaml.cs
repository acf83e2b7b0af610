/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MelviRix.Views.Payroll.ProvidentFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatementofAccount : ContentView
    {
        public StatementofAccount()
        {
            // Without this call the XAML-defined controls are never created.
            InitializeComponent();
        }
    }
}
