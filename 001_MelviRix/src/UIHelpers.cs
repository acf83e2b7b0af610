using MelviRix.Resources;
using Xamarin.Forms;

namespace MelviRix
{
    /// <summary>
    /// Small view helpers: a string of the string resources, and an error alert.
    /// </summary>
    public static class UIHelpers
    {
        public static string GetTranslation(string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture);
        }

        public static void CreateErrorAlert(Page page, string title, string message)
        {
            Device.BeginInvokeOnMainThread(async () => await page.DisplayAlert(title, message, "OK"));
        }
    }
}
