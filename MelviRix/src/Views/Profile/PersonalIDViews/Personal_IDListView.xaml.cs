/*
 * Code-behind for a XAML-compiled page that loads its layout and keeps content within the iOS safe
 * area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using MelviRix.Helpers;

namespace MelviRix.Views.Profile.PersonalIDViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Personal_IDListView : ContentPage
    {
        public Personal_IDListView()
        {
            InitializeComponent();

            // iOS-only setting that insets content from notches and system bars; other platforms
            // ignore it.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
