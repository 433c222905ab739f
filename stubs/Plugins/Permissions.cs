// Stand-in for Plugin.Permissions: every permission the app asks for is granted.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera, Location, Storage }

    public enum PermissionStatus { Denied, Granted, Unknown }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public sealed class PermissionsImplementation
    {
        /// <summary>
        /// Always Granted here, unlike the plugin, which reports the device's real status and may
        /// prompt the user when permissions are requested.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(PermissionStatus.Granted);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var p in permissions) result[p] = PermissionStatus.Granted;
            return Task.FromResult(result);
        }
    }
}
