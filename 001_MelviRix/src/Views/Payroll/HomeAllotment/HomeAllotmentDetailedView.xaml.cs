using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.HomeAllotment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeAllotmentDetailedView : ContentPage
    {
        public HomeAllotmentDetailedView()
        {
            // Builds the controls declared in the XAML; XamlCompilation compiles that markup at
            // build time.
            InitializeComponent();
        }
    }
}
