using MelviRix.Resources;

namespace MelviRix.Helpers
{
    /// <summary>
    /// Reads the sentence stored under a key in the string resources, in the culture that
    /// AppResources.Culture holds (set from the chosen language at start and on a language change).
    /// </summary>
    public class MessageHelper : IMessageHelper
    {
        public string GetMessage(string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture);
        }
    }
}
