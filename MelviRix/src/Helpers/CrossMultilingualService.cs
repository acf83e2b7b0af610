using System.Linq;
using MelviRix.Resources;
using Plugin.Multilingual;

namespace MelviRix.Helpers
{
    /// <summary>
    /// Sets the multilingual culture to the neutral culture whose English name holds the language,
    /// and the string resources follow it, so pages built from now on use that language. Saving
    /// the choice is left to the caller.
    /// </summary>
    public class CrossMultilingualService : ICrossMultilingualService
    {
        public void SetCurrentLanguage(string language)
        {
            CrossMultilingual.Current.CurrentCultureInfo = CrossMultilingual.Current.NeutralCultureInfoList.ToList()
                .First(element => element.EnglishName.Contains(language));

            AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
        }
    }
}
