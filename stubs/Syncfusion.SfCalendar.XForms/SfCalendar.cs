// Stand-in for Syncfusion.SfCalendar.XForms.SfCalendar: keeps the settings and events the app sets; draws nothing.
namespace Syncfusion.SfCalendar.XForms
{
    using System;
    using Xamarin.Forms;

    public enum ViewMode
    {
        MonthView
    }

    public enum NavigationDirection
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// A month calendar that shows the inline events of its DataSource.
    /// </summary>
    public class SfCalendar : View
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
            nameof(DataSource), typeof(CalendarEventCollection), typeof(SfCalendar), null);

        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(
            nameof(ViewMode), typeof(ViewMode), typeof(SfCalendar), ViewMode.MonthView);

        public static readonly BindableProperty ShowInlineEventsProperty = BindableProperty.Create(
            nameof(ShowInlineEvents), typeof(bool), typeof(SfCalendar), false);

        public static readonly BindableProperty NavigationDirectionProperty = BindableProperty.Create(
            nameof(NavigationDirection), typeof(NavigationDirection), typeof(SfCalendar), NavigationDirection.Horizontal);

        public static readonly BindableProperty MonthViewSettingsProperty = BindableProperty.Create(
            nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfCalendar), null);

        public CalendarEventCollection DataSource
        {
            get { return (CalendarEventCollection)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public ViewMode ViewMode
        {
            get { return (ViewMode)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        public bool ShowInlineEvents
        {
            get { return (bool)GetValue(ShowInlineEventsProperty); }
            set { SetValue(ShowInlineEventsProperty, value); }
        }

        public NavigationDirection NavigationDirection
        {
            get { return (NavigationDirection)GetValue(NavigationDirectionProperty); }
            set { SetValue(NavigationDirectionProperty, value); }
        }

        public MonthViewSettings MonthViewSettings
        {
            get { return (MonthViewSettings)GetValue(MonthViewSettingsProperty); }
            set { SetValue(MonthViewSettingsProperty, value); }
        }

        /// <summary>
        /// Raised when the shown month changes.
        /// </summary>
        public event EventHandler<MonthChangedEventArgs> MonthChanged;
    }

    public class MonthChangedEventArgs : EventArgs
    {
        public MonthChangedEventArgs(DateTime currentValue)
        {
            args = new MonthChangedArgs(currentValue);
        }

        public MonthChangedArgs args { get; }
    }

    public class MonthChangedArgs
    {
        public MonthChangedArgs(DateTime currentValue)
        {
            CurrentValue = currentValue;
        }

        /// <summary>
        /// A date in the month now shown.
        /// </summary>
        public DateTime CurrentValue { get; }
    }
}
