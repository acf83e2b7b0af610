/*
 * Builds a calendar page that scrolls vertically between months and has a custom look for the
 * month view. When the user moves to another month, the page asks its view model to reload
 * entries, but only when that month is one month before or after the current one.
 */
using System;
using MelviRix.ViewModels.CalendarViewModels;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarExperience : ContentPage
    {
        public CalendarExperience()
        {
            InitializeComponent();
            // On iOS, this keeps the page content inside the safe area, clear of the status bar
            // and notch.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            calendar.NavigationDirection = NavigationDirection.Vertical;
            calendar.MonthViewSettings = new MonthViewSettings()
            {
                DayHeight = 50,
                WeekEndTextColor = Color.FromHex("#009688"),
                HeaderBackgroundColor = Color.White,
                InlineBackgroundColor = Color.FromHex("#EEEEEE"),
                DateSelectionColor = Color.FromHex("#EEEEEE"),
                TodayTextColor = Color.FromHex("#2196F3"),
                SelectedDayTextColor = Color.Black
            };
        }

        async void Calendar_MonthChanged(object sender, MonthChangedEventArgs args)
        {
            try
            {
                var presentMonthYear = DateTime.Now;
                presentMonthYear = presentMonthYear.AddMonths(1);
                // The month and the year are both compared, so this also works across a year
                // boundary. For example, from December it matches January of the next year.
                if ((presentMonthYear.Month == args.args.CurrentValue.Month && presentMonthYear.Year == args.args.CurrentValue.Year) || (DateTime.Now.AddMonths(-1).Month == args.args.CurrentValue.Month && DateTime.Now.AddMonths(-1).Year == args.args.CurrentValue.Year))
                {
                    // The view model stays awaited inside the try, so any exception from the load
                    // is caught and ignored by the empty catch below.
                    await (BindingContext as CalendarExperienceViewModel).LoadCalendarEntries();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
