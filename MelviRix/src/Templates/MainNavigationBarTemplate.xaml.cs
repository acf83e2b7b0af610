/*
 * Code-behind for a control template whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainNavigationBarTemplate : ControlTemplate
    {
        public MainNavigationBarTemplate()
        {
            // Builds the template's content from its XAML markup.
            InitializeComponent();
        }
    }
}
