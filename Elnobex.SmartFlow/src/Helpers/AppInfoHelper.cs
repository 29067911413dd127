/*
 * Builds a plain-text diagnostic report for device logs, with system, device and app sections
 * followed by the user's problem description. The system section depends on the active system's
 * workflow id. For "cnc", in any letter case, it reports the micro-service session user, the first
 * site and the active service connection. Otherwise it reports the TMC session user and the
 * system's own name and URL. Device and app details come from the injected services, so the report
 * reflects the state at the moment of the call.
 */
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Data;
using System;
using System.Linq;
using System.Text;

namespace Elnobex.SmartFlow.Helpers
{
    public class AppInfoHelper : IAppInfoHelper
    {
        private readonly ISmartflowApp _app;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IAdminUtils _adminUtils;


        public AppInfoHelper(ISmartflowApp app, IHostSystemProvider hostSystemProvider, IDeviceInfo deviceInfo, IAdminUtils adminUtils)
        {
            _app = app;
            _hostSystemProvider = hostSystemProvider;
            _deviceInfo = deviceInfo;
            _adminUtils = adminUtils;
        }


        public string GetLogInfoInStringFormat(string problemDescription)
        {
            var system = _hostSystemProvider.GetActiveSystem();
            StringBuilder logRecords = new StringBuilder();
            // The embedded "\n" plus the line break added by AppendLine leaves a blank line after
            // the heading; the trailing " \n" on later lines separates the sections the same way.
            logRecords.AppendLine("SendDeviceLogs():\n");
            logRecords.AppendLine("  System Information:");

            // Lower-casing makes "CNC" or "Cnc" match too; a null WorkflowId would throw here
            // before anything else is written.
            if (system.WorkflowId.ToLowerInvariant().Equals("cnc"))
            {
                var serviceConnection = _hostSystemProvider.ActiveServiceConnection;
                // With no session the null-conditional gives null, and string concatenation turns
                // that into an empty user id rather than an exception.
                logRecords.AppendLine("    UserId: " + _app.MicroServiceUserSession?.Username);
                // Only the first site is reported; a null or empty site list still writes the
                // label, with no value.
                logRecords.AppendLine(_app.MicroServiceUserSession?.SiteIds != null && _app.MicroServiceUserSession.SiteIds.Any() ? "    SiteId: " + _app.MicroServiceUserSession?.SiteIds[0] : "    SiteId: " );
                logRecords.AppendLine($"    System Environment: {serviceConnection.Environment}");
                logRecords.AppendLine("    System Name: " + serviceConnection.Name);
                logRecords.AppendLine("    System Url: " + serviceConnection.BaseAPIURI + " \n");
            }
            else
            {
                logRecords.AppendLine("    UserId: " + _app.TmcUserSession?.Username);
                logRecords.AppendLine("    System Name: " + system.Name);
                logRecords.AppendLine("    System Url: " + system.TmcBaseUrl + " \n");
                
            }
           
            logRecords.AppendLine("  Device Information:");
            logRecords.AppendLine("    Device ID: " + _deviceInfo.DeviceId());
            logRecords.AppendLine("    Device Name: " + _deviceInfo.DeviceName());
            logRecords.AppendLine("    Model and version: " + _deviceInfo.Model() + " - " + _deviceInfo.Version());
            logRecords.AppendLine("    Manufacturer: " + _deviceInfo.Manufacturer());
            logRecords.AppendLine("    DeviceType: " + _deviceInfo.DeviceType());
            logRecords.AppendLine("    Device Platform: " + _deviceInfo.Platform() + " \n");
            logRecords.AppendLine("  App Information:");
            logRecords.AppendLine("    App Version: " + _adminUtils.AppVersion());
            logRecords.AppendLine("    App Common Package Version: " + _adminUtils.CommonVersion() + " \n");
            // The caller's description is appended verbatim as the last line.
            logRecords.AppendLine("  Problem Description: " + problemDescription);

            return logRecords.ToString();

        }

    }
}
