/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage
    {
        public Dashboard()
        {
            // Builds the XAML-defined content; named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
