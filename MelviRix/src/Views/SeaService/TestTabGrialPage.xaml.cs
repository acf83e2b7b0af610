/*
 * Xamarin.Forms content page with no logic beyond loading its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestTabGrialPage : ContentPage
    {
        public TestTabGrialPage()
        {
            // Builds the XAML-declared elements, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
