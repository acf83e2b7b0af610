/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomTabControlTheme : ResourceDictionary
    {
        public BottomTabControlTheme()
        {
            // Loads the entries declared in the paired XAML, without which the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
