/*
 * Code-behind for a master-detail page whose layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuDetail : MasterDetailPage
    {
        public MenuDetail()
        {
            // Builds the XAML layout, which is compiled at build time.
            InitializeComponent();
        }
    }
}
