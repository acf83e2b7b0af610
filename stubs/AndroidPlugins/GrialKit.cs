// Stand-in for GrialKit (UXDivers Grial UI Kit, Android): Init keeps the activity and takes the name
// of the app's licence class, which it does not look up. The licence stays refused by LicenseVerifier,
// and nothing here grants one.
using Android.App;
using Android.Content.Res;

namespace UXDivers.Artina.Shared
{
    public static class GrialKit
    {
        public static Activity Activity { get; private set; }

        public static void Init(Activity activity, string licenseClassName)
        {
            Activity = activity;
        }

        public static void NotifyConfigurationChanged(Configuration newConfig)
        {
            if (Activity != null)
                Activity.Resources.Configuration = newConfig;
        }
    }
}
