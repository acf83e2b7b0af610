/*
 * Builds a ControlTemplate from its compiled XAML markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBarBotViewTemplate : ControlTemplate
    {
        public NavigationBarBotViewTemplate()
        {
            // Without this call the template holds none of its markup content.
            InitializeComponent();
        }
    }
}
