// Stand-in for Plugin.Permissions (CrossPermissions): the device grants every permission asked for.
namespace Plugin.Permissions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Plugin.Permissions.Abstractions;

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new GrantedPermissions();

        private class GrantedPermissions : IPermissions
        {
            /// <summary>
            /// Fixed Granted, where the plugin reports the permission's actual state.
            /// </summary>
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
            {
                return Task.FromResult(PermissionStatus.Granted);
            }

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                // No prompt is shown.
                var results = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                {
                    results[permission] = PermissionStatus.Granted;
                }

                return Task.FromResult(results);
            }
        }
    }
}
