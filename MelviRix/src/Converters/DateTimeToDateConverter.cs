using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Shows a date (DateTime or DateTimeOffset, in local time): ConverterParameter "Date" gives the day only (31.12.2019), "Full" the weekday, day and time, "Full1" the day and time.
    /// </summary>
    public class DateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value is DateTimeOffset offset)
                date = offset.LocalDateTime;
            else if (value is DateTime dateTime)
                date = dateTime;
            else
                return string.Empty;

            switch (parameter as string)
            {
                case "Full":
                    return date.ToString("dddd, dd.MM.yyyy hh:mm tt", culture);
                case "Full1":
                    return date.ToString("dd.MM.yyyy hh:mm tt", culture);
                default:
                    return date.ToString("dd.MM.yyyy", culture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
