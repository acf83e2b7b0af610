/*
 * Extension that tells whether a string holds a given character, matched exactly with case; null
 * or empty text gives false.
 */
namespace MelviRix.Common.Utilities
{
    public static class StringExtensionsHelper
    {
        public static bool ContainsAnyCase(this string word, char filter)
        {
            var contains = false;
            if (!string.IsNullOrEmpty(word))
            {
                contains = (word.IndexOf(filter) != -1);
            }

            return contains;
        }
    }
}
