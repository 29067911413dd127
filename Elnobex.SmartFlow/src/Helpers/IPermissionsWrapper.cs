/*
 * Declares runtime permission handling over Xamarin.Essentials: checking and requesting any
 * permission type, handling background location separately, and reporting a permission status as a
 * system event.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IPermissionsWrapper
    {
        /// <summary>
        /// The new() constraint lets the implementation create the TPermission instance itself.
        /// </summary>
        Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new();
        Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new();
        Task<bool> IsBackgroundLocationPermissionRequiredAsync();
        Task RequestBackgroundLocationPermissionAsync();
        void SendPermissionsSystemEvent<TPermission>(PermissionStatus permissionStatus) where TPermission : BasePermission, new();
    }
}
