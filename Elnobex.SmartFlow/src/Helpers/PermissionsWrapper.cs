/*
 * Wraps Xamarin.Essentials permission checks and requests behind an instance interface, and
 * decides whether the app still has to ask for always-on location.
 * RequestBackgroundLocationPermissionAsync asks for when-in-use location and only then for
 * always-on location, and both go through RequestAsync. RequestAsync prompts only when the
 * permission is not yet granted and returns the status it reads afterwards.
 * SendPermissionsSystemEvent reports the outcome for the two location permissions to the system
 * event sender, together with the journey and drop ids from the current session.
 */
using Elnobex.SmartFlow.Senders;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using Elnobex.SmartFlow.VehiclePlatform;

namespace Elnobex.SmartFlow.Helpers
{
    [ExcludeFromCodeCoverage]
    public class PermissionsWrapper : IPermissionsWrapper
    {
        private readonly ISystemEventSender _systemEventSender;
        private readonly ISmartflowApp _app;
        private readonly IVehiclePlatformController _vehiclePlatformController;

        /// <summary>
        /// These are the Essentials type names that SendPermissionsSystemEvent compares with
        /// typeof(TPermission).Name to pick out location permissions.
        /// </summary>
        private const string PermissionLocationAlways = nameof(LocationAlways);
        private const string PermissionLocationWhenInUse = nameof(LocationWhenInUse);

        public PermissionsWrapper(ISystemEventSender systemEventSender, ISmartflowApp app, IVehiclePlatformController vehiclePlatformController)
        {
            _systemEventSender = systemEventSender;
            _app = app;
            _vehiclePlatformController = vehiclePlatformController;
        }

        public async Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new() => await Permissions.CheckStatusAsync<TPermission>();

        public async Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            if (await Permissions.CheckStatusAsync<TPermission>() != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<TPermission>();
            }

            // The status is read again after any prompt, so the caller gets the state that holds
            // once the request is over.
            return await Permissions.CheckStatusAsync<TPermission>();
        }

        /// <summary>
        /// The checks run in order: if always-on location is already granted, the result is false;
        /// on iOS it is true; on a non-Desktop vehicle platform it is false; otherwise it is true
        /// for Android major versions 6 to 10 or when a rationale should be shown. For example,
        /// Android 11 on Desktop with no rationale pending returns false.
        /// </summary>
        public async Task<bool> IsBackgroundLocationPermissionRequiredAsync()
        {
            if (await Permissions.CheckStatusAsync<LocationAlways>() == PermissionStatus.Granted)
            {
                return false;
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return true;
            }

            if (_vehiclePlatformController.VehiclePlatformType != VehiclePlatformType.Desktop)
            {
                return false;
            }

            var requiresProcessToWarnUser = DeviceInfo.Platform == DevicePlatform.Android &&
                                            DeviceInfo.Version.Major > 5 &&
                                            DeviceInfo.Version.Major < 11;

            if (Permissions.ShouldShowRationale<LocationAlways>() || requiresProcessToWarnUser)
            {
                return true;
            }

            return false;
        }

        public async Task RequestBackgroundLocationPermissionAsync()
        {
            // Always-on location is requested only after when-in-use location is granted; if
            // when-in-use is denied, the method ends without a second prompt.
            if (await RequestAsync<LocationWhenInUse>() == PermissionStatus.Granted)
            {
                await RequestAsync<LocationAlways>();
            }
        }

        public void SendPermissionsSystemEvent<TPermission>(PermissionStatus permissionStatus)
            where TPermission : BasePermission, new()
        {
            string eventCode;
            var permissionName = typeof(TPermission).Name;

            if (permissionName == PermissionLocationAlways || permissionName == PermissionLocationWhenInUse)
            {
                eventCode = permissionStatus == PermissionStatus.Granted ?
                    "MLPG" :
                    "MLPD";
            }
            else
            {
                // Any other permission type returns here without sending an event.
                return;
            }

            // If any part of the session chain is null, the journey id is passed as null.
            // Likewise, a missing CurrentSiteVisit passes the drop id as null.
            _systemEventSender.SendSystemEvent(eventCode, _app?.TmcUserSession?.JourneyFlowData?.Journey?.JourneyId.ToString(), permissionName, _app?.TmcUserSession?.JourneyFlowData?.CurrentSiteVisit?.JourneyDropId.ToString());
        }
    }
}
