/*
 * Code-behind for a XAML content page whose constructor only builds the layout declared in XAML.
 */
using MelviRix.Common;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.TabMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : ContentPage
    {
        public Menu()
        {
            // Creates the XAML-declared elements, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
