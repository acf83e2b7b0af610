using System;
using System.Globalization;
using Xamarin.Forms;

namespace MelviRix.Converters
{
    /// <summary>
    /// Colours of a side-drawer item, inverted while it is Selected: ConverterParameter "SideDrawerBG" gives the background (blue when selected), "SideDrawerLabel" the text and icon (white when selected, else blue).
    /// </summary>
    public class ColorInvert : IValueConverter
    {
        private static readonly Color Brand = Color.FromHex("#0b408a");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selected = value is bool isSelected && isSelected;
            if (parameter as string == "SideDrawerLabel")
                return selected ? Color.White : Brand;
            return selected ? Brand : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
