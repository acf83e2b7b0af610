// Stand-in for Plugin.Permissions' Android PermissionsImplementation: receives the activity's
// permission results; every permission is granted on the headless device.
using System.Collections.Generic;
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        readonly Dictionary<string, Permission> _results = new Dictionary<string, Permission>();

        /// <summary>
        /// The last result the activity reported for each permission.
        /// </summary>
        public IReadOnlyDictionary<string, Permission> Results => _results;

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            for (var i = 0; i < permissions.Length && i < grantResults.Length; i++)
                _results[permissions[i]] = grantResults[i];
        }
    }
}
