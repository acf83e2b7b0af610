// Stand-in for Syncfusion.SfCalendar.XForms' CalendarInlineEvent, CalendarEventCollection and MonthViewSettings.
namespace Syncfusion.SfCalendar.XForms
{
    using System;
    using System.Collections.ObjectModel;
    using Xamarin.Forms;

    /// <summary>
    /// An event shown under a day of the calendar.
    /// </summary>
    public class CalendarInlineEvent
    {
        public string Subject { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public Color Color { get; set; }
    }

    public class CalendarEventCollection : ObservableCollection<CalendarInlineEvent>
    {
    }

    /// <summary>
    /// The look of the month view.
    /// </summary>
    public class MonthViewSettings
    {
        public double DayHeight { get; set; }

        public Color WeekEndTextColor { get; set; }

        public Color HeaderBackgroundColor { get; set; }

        public Color InlineBackgroundColor { get; set; }

        public Color DateSelectionColor { get; set; }

        public Color TodayTextColor { get; set; }

        public Color SelectedDayTextColor { get; set; }
    }
}
