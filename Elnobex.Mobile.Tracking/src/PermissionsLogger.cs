/*
 * Logs the current status of each permission in a list that the constructor fills with the
 * location permission alone. Each status is read by waiting on the asynchronous check, and then
 * one info line is written per permission.
 */
using Elnobex.Mobile.Logging;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
namespace Elnobex.Mobile.Tracking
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
            _permissionsList = new List<Permission> { Permission.Location };
        }
        public void LogPermissions()
        {
            foreach (var permission in _permissionsList)
            {
                var status = _permissionsChecker.CheckPermissionStatusAsync(permission).Result;
                _logger.LogMessage(LogLevel.Info, $"Tracking - App permission name: {permission}, Status: {status} \n");
            }
        }
    }
}
