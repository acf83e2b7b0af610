using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace MelviRix.Helpers.PermissionsHelper
{
    /// <summary>
    /// Checks a permission and, when it is not granted yet, asks the user for it. The status the
    /// user leaves it in is returned.
    /// </summary>
    public class PermissionHelper : IPermissionHelper
    {
        public Task<PermissionStatus> CheckIfPermissionForFileAccessIsAccepted()
        {
            return CheckAndRequest(Permission.Storage);
        }

        public Task<PermissionStatus> CheckIfPermissionForCalendarAccessIsAccepted()
        {
            return CheckAndRequest(Permission.Calendar);
        }

        private static async Task<PermissionStatus> CheckAndRequest(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                if (results.ContainsKey(permission))
                    status = results[permission];
            }
            return status;
        }
    }
}
