/*
 * Stores and reads string settings by key, with separate calls for the user language, and reports
 * the app's version string and integer build number.
 */
namespace MelviRix.Common.Settings
{
    public interface ISettings
    {
        bool SaveLanguage(string userLanguage);

        string RetrieveUserLanguage();

        bool SetValue(string key, string value);

        string GetValue(string key);

        string GetVersion();

        int GetBuild();
    }
}
