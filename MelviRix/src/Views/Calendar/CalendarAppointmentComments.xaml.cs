/*
 * Code-behind for a compiled XAML page that loads its markup and, on iOS, keeps the content within
 * the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarAppointmentComments : ContentPage
    {
        public CalendarAppointmentComments()
        {
            InitializeComponent();
            // On iOS this keeps content clear of the notch and home indicator.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
