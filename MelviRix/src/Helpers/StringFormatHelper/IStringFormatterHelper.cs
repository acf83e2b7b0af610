/*
 * Contract for turning a double into text shown with decimal places.
 */
namespace MelviRix.Helpers.StringFormatHelper
{
    public interface IStringFormatterHelper
    {
        string FormatWithDecimalPlaces(double value);
    }
}
