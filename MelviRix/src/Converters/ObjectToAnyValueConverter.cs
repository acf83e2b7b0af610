using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// The dash between the two dates of a period: shown when the end value (named by ConverterParameter) is there, nothing while the period has no end.
    /// </summary>
    public class ObjectToAnyValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || (value is string text && string.IsNullOrEmpty(text)) ? string.Empty : " - ";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
