// Stand-in for GrialKit (UXDivers Grial UI Kit, Android): Init takes the name of the app's licence
// class. The check stays in force: a name that names no loaded class leaves the kit unlicensed, and
// nothing here grants a licence.
using System;
using System.Linq;
using Android.App;
using Android.Content.Res;

namespace UXDivers.Artina.Shared
{
    public static class GrialKit
    {
        public static Activity Activity { get; private set; }

        public static string LicenseClassName { get; private set; }

        /// <summary>
        /// True only when the named licence class exists; a missing class is reported.
        /// </summary>
        public static bool LicenseFound { get; private set; }

        public static void Init(Activity activity, string licenseClassName)
        {
            Activity = activity;
            LicenseClassName = licenseClassName;
            LicenseFound = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .Any(a => a.GetType(licenseClassName ?? string.Empty, false) != null);
            if (!LicenseFound)
                Android.Util.Log.Warn("GrialKit", "Licence class '" + licenseClassName + "' not found: the kit is not licensed.");
        }

        public static void NotifyConfigurationChanged(Configuration newConfig)
        {
            if (Activity != null)
                Activity.Resources.Configuration = newConfig;
        }
    }
}
