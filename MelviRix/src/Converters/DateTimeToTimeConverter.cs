using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Shows the time of day of a DateTime or DateTimeOffset (local time), e.g. 09:30 AM.
    /// </summary>
    public class DateTimeToTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTimeOffset offset)
                return offset.LocalDateTime.ToString("hh:mm tt", culture);
            if (value is DateTime date)
                return date.ToString("hh:mm tt", culture);
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
