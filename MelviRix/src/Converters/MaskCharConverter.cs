using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Hides a number behind '*' but for its last characters, as many as ConverterParameter says, e.g. 3 shows "*****789".
    /// </summary>
    public class MaskCharConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString() ?? string.Empty;
            int shown;
            if (!int.TryParse(parameter?.ToString(), out shown) || shown < 0)
                shown = 0;
            if (text.Length <= shown)
                return text;
            return new string('*', text.Length - shown) + text.Substring(text.Length - shown);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
