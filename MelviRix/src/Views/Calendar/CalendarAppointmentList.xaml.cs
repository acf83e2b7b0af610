/*
 * Code-behind for a compiled XAML page that loads its layout and, on iOS, keeps content inside the
 * safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarAppointmentList : ContentPage
    {
        public CalendarAppointmentList()
        {
            InitializeComponent();
            // Insets content away from the notch and home indicator; other platforms ignore this
            // iOS-specific setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
