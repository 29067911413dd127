// Stand-in for Plugin.Permissions: the status of the app's permissions on the phone. The app is
// installed with the permissions its manifest asks for granted, unless the host changes one.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        static readonly Lazy<IPermissions> Implementation = new Lazy<IPermissions>(() => new PermissionsImplementation());

        public static IPermissions Current => Implementation.Value;
    }

    public class PermissionsImplementation : IPermissions
    {
        /// <summary>
        /// Set by the host for a permission the user has turned off or not yet answered.
        /// </summary>
        public static ConcurrentDictionary<Permission, PermissionStatus> Statuses { get; } = new ConcurrentDictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(Statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Granted);
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location,
        Phone,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
        Unknown
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
    }
}
