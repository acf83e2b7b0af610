/*
 * Implements ISettings on Android shared preferences, storing the user language and arbitrary
 * string values, and reads the app's version name and version code from its package info.
 */
using Android.App;
using Android.Content;
using MelviRix.Common.Settings;

namespace MelviRix.Droid.Settings
{
    /// <summary>
    /// Every method here reads or writes the same private "MelviRix" preferences file, so keys set
    /// through SetValue share one namespace with "Language".
    /// </summary>
    public class SettingsPreference : ISettings
    {
        public string RetrieveUserLanguage()
        {
            ISharedPreferences prefs = Application.Context.GetSharedPreferences("MelviRix", FileCreationMode.Private);
            return prefs.GetString("Language", string.Empty);
        }

        /// <summary>
        /// Commit writes synchronously and returns whether the write succeeded; SetValue returns
        /// the same kind of result.
        /// </summary>
        public bool SaveLanguage(string userLanguage)
        {
            ISharedPreferences prefs = Application.Context.GetSharedPreferences("MelviRix", FileCreationMode.Private);
            var prefEditor = prefs.Edit();
            prefEditor.PutString("Language", userLanguage);
            return prefEditor.Commit();
        }

        public bool SetValue(string key, string value)
        {
            var preferences = Application.Context.GetSharedPreferences("MelviRix", FileCreationMode.Private);
            var edit = preferences.Edit();
            edit.PutString(key, value);
            return edit.Commit();
        }

        /// <summary>
        /// A missing key gives an empty string, which CalendarService reads as no stored event ID
        /// because it fails to parse as a number.
        /// </summary>
        public string GetValue(string key)
        {
            var preferences = Application.Context.GetSharedPreferences("MelviRix", FileCreationMode.Private);
            return preferences.GetString(key, string.Empty);
        }

        public string GetVersion() 
        {
            Context context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
        /// <summary>
        /// VersionCode is the integer build number, unlike the display string that GetVersion
        /// returns.
        /// </summary>
        public int GetBuild()
        {
            Context context = Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }
}
