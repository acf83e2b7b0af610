/*
 * Contract for checking file and calendar access, each returning the permissions plugin's
 * PermissionStatus asynchronously.
 */
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace MelviRix.Helpers.PermissionsHelper
{
    public interface IPermissionHelper
    {
        Task<PermissionStatus> CheckIfPermissionForFileAccessIsAccepted();
        Task<PermissionStatus> CheckIfPermissionForCalendarAccessIsAccepted();
    }
}
