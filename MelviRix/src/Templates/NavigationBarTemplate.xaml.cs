/*
 * Control template whose content is defined in XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;
namespace MelviRix.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBarTemplate : Xamarin.Forms.ControlTemplate
    {
        public NavigationBarTemplate ()
        {
            // Loads the content from the XAML.
            InitializeComponent ();
        }
    }
}
