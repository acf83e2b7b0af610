// Stand-in for Plugin.Permissions' Android PermissionsImplementation: the activity hands it the
// permission results, which need no handling: every permission is granted on the headless device.
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
