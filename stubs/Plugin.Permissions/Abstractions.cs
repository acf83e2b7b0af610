// Stand-in for Plugin.Permissions.Abstractions (IPermissions, Permission, PermissionStatus).
namespace Plugin.Permissions.Abstractions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public enum Permission
    {
        Calendar,
        Storage
    }

    public enum PermissionStatus
    {
        Unknown,
        Granted
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        /// <summary>
        /// Asks the user for the permissions; gives the answer for each.
        /// </summary>
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}
