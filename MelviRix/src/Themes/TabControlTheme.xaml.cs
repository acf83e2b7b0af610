/*
 * Code-behind for a compiled XAML resource dictionary of shared styles or resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabControlTheme : ResourceDictionary
    {
        public TabControlTheme()
        {
            // Loads the XAML-defined entries into this dictionary.
            InitializeComponent();
        }
    }
}
