/*
 * Code-behind for a compiled XAML control template whose constructor loads the template's markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBarLandscapeTemplate : ControlTemplate
    {
        public NavigationBarLandscapeTemplate()
        {
            // Loads the paired XAML, which is the template's only content.
            InitializeComponent();
        }
    }
}
