using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Shows a date (as of which a balance or period is given) as 31.12.2019; no date shows nothing.
    /// </summary>
    public class BalanceAsOfConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString("dd.MM.yyyy", culture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
