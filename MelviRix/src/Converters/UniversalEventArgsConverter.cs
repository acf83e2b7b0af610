using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Hands any event's arguments to the command as they are.
    /// </summary>
    public class UniversalEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
