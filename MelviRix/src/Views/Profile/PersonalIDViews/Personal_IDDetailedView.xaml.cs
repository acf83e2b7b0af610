/*
 * Code-behind for a XAML page that builds its compiled layout and keeps content within the iOS
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Profile.PersonalIDViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Personal_IDDetailedView : ContentPage
    {
        public Personal_IDDetailedView()
        {
            InitializeComponent();
            // On iOS this pads the page clear of the notch and home indicator; other platforms
            // ignore it.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
