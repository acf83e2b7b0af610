/*
 * Code-behind for the appointment details page: it uses the iOS safe area and routes the hardware
 * back button to the view model's BackCommand.
 */
using MelviRix.ViewModels.CalendarViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarAppointmentDetails : ContentPage
    {
        public CalendarAppointmentDetails()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CalendarAppointmentDetailsViewModel).BackCommand.Execute();
            // True keeps the platform from popping the page on its own.
            return true;
        }
    }
}
