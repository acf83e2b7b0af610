using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Shows a text without its leading and trailing white space.
    /// </summary>
    public class StringTrimmerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().Trim() ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
