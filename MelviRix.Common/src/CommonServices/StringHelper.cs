/*
 * Removes special characters from text by passing it to a StringReplaceHelper created once in the
 * constructor.
 */
using MelviRix.Common.Utilities;

namespace MelviRix.Common.CommonServices
{
    public class StringHelper : IStringHelper
    {
        StringReplaceHelper stringReplaceHelper;
        public StringHelper()
        {
            stringReplaceHelper = new StringReplaceHelper();
        }
        public string RemoveSpecialCharacters(string str)
        {
            // Null, empty and whitespace-only input all return an empty string without reaching
            // the helper.
            if (string.IsNullOrWhiteSpace(str))
            {
                return string.Empty;
            }
            else
            {
                return stringReplaceHelper.RemoveSpecialCharacters(str);
            }
        }
    }
}
