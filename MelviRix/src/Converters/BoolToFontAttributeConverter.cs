/*
 * Maps a message's read flag to font weight for its row; conversion is one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// A message not yet read (false) is shown bold.
    /// </summary>
    public class BoolToFontAttributeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a true bool gives normal text; false, null or any other type gives bold.
            return value is bool isRead && isRead ? FontAttributes.None : FontAttributes.Bold;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
