/*
 * Turns version strings into AppVersion objects, giving null when parsing fails, and decides
 * whether the installed version is below a required minimum.
 */
using System;

namespace MelviRix.Common.Utilities
{
    public class AppVersionHelper
    {
        public static AppVersion TryParse(string version)
        {
            var parsed = new AppVersion(version);
            if (parsed.IsError)
                parsed = null;
            return parsed;
        }

        public static bool NeedsUpdate(AppVersion localAppVersion, AppVersion minimumAppVersion)
        {
            if (localAppVersion != null && minimumAppVersion != null)
            {
                // The raw strings are parsed again with System.Version, so "1.10.0" ranks above
                // "1.9.0". A null on either side means no update is reported.
                var localVer = new Version(localAppVersion.VersionStr);
                var minVer = new Version(minimumAppVersion.VersionStr);
                if (localVer.CompareTo(minVer) < 0)
                    return true;
            }
            return false;
        }
    }
}
