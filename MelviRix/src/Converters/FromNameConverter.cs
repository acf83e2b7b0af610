/*
 * Prefixes a sender name with "From: " for display; conversion is one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Shows a sender's name as "From: name".
    /// </summary>
    public class FromNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value?.ToString();
            // Null or empty gives empty text, so no bare "From: " shows; "Master" gives "From:
            // Master".
            return string.IsNullOrEmpty(name) ? string.Empty : "From: " + name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
