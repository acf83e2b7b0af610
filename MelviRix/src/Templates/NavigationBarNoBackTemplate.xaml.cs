/*
 * ControlTemplate whose content is defined in companion XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Artina.Shared;

namespace MelviRix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBarNoBackTemplate : ControlTemplate
    {
        public NavigationBarNoBackTemplate()
        {
            // Loads the XAML-defined content into this template.
            InitializeComponent();
        }
    }
}
