/*
 * Writes the status of four device permissions (camera, location, phone and storage) to the
 * verbose log, as one message per permission in list order.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Helpers
{
    public class PermissionsLogger : IPermissionsLogger
    {
        private readonly List<Permission> _permissionsList;
        private readonly IPermissions _permissionsChecker;
        private readonly ILogger _logger;

        public PermissionsLogger(IPermissions permissions, ILogger logger)
        {
            _permissionsChecker = permissions;
            _logger = logger;
            _permissionsList = new List<Permission> { Permission.Camera, Permission.Location, Permission.Phone, Permission.Storage };
        }

        public void LogPermissions()
        {
            foreach (var permission in _permissionsList)
            {
                // .Result waits on each status check in turn, so LogPermissions blocks its caller
                // until all four checks have finished.
                var permissionStatus = _permissionsChecker.CheckPermissionStatusAsync(permission).Result;
                _logger.LogMessage(LogLevel.Verbose, $"SmartFlow - App permission name: {permission}, Status: {permissionStatus} \n");
            }
        }
    }
}
