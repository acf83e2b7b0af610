namespace MelviRix.Helpers.StringFormatHelper
{
    public class StringFormatterHelper : IStringFormatterHelper
    {
        /// <summary>
        /// An amount with thousands separators and two decimal places, e.g. 1,234.50.
        /// </summary>
        public string FormatWithDecimalPlaces(double value)
        {
            return value.ToString("N2");
        }
    }
}
