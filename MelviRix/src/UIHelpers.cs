using MelviRix.Helpers;

namespace MelviRix
{
    /// <summary>
    /// A string of the string resources.
    /// </summary>
    public static class UIHelpers
    {
        public static string GetTranslation(string key)
        {
            return new MessageHelper().GetMessage(key);
        }
    }
}
