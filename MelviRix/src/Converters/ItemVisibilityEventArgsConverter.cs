using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Hands the list item that is appearing to the command.
    /// </summary>
    public class ItemVisibilityEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemVisibilityEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
