using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Shows an amount given as text with thousands separators and two decimals, e.g. "1234.5" as 1,234.50; text that is no number is shown as it is.
    /// </summary>
    public class StringToCurrencyFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();
            double amount;
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
                return amount.ToString("N2", CultureInfo.InvariantCulture);
            return text ?? string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
