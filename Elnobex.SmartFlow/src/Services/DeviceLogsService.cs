/*
 * Uploads the app's Log.txt after logging an info line built from the caller's description. The
 * route depends on the active host system's workflow: "cnc" sends the text log to the microservice
 * inside a request object, and any other workflow zips the log and uploads the stream through the
 * TMC client. Both routes label the upload with a device id prefixed by its kind.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Helpers;
using DeviceLog = Elnobex.Mobile.Communication.RequestObjects.DeviceLog;

namespace Elnobex.SmartFlow.Services
{
    public class DeviceLogsService : IDeviceLogsService
    {
        private readonly IAppInfoHelper _appInfoHelper;
        private readonly IFileHandler _fileHandler;
        private readonly ITmcClient _tmcClient;
        private readonly IMicroServiceClient _microServiceClient;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ILogger _logger;

        public DeviceLogsService(IAppInfoHelper appInfoHelper, IFileHandler fileHandler, ITmcClient tmcClient, IMicroServiceClient microServiceClient, IDeviceInfo deviceInfo, ILogger logger)
        {
            _appInfoHelper = appInfoHelper;
            _fileHandler = fileHandler;
            _tmcClient = tmcClient;
            _microServiceClient = microServiceClient;
            _deviceInfo = deviceInfo;
            _logger = logger;
        }

        public async Task SendDeviceLogs(string logsDescription)
        {
            string debugLogInfo = _appInfoHelper.GetLogInfoInStringFormat(logsDescription);
            await _logger.LogInfoAsync(debugLogInfo);

            HostSystem activeSystem = GetActiveHostSystem();

            // The workflow id is compared in invariant lower case, so "CNC" and "cnc" both take
            // the microservice route.
            if (activeSystem.WorkflowId.ToLowerInvariant().Equals("cnc"))
            {
                await UploadDeviceLogsToMicroService();
                return;
            }

            await UploadDeviceLogsToTmcSystem(activeSystem);
        }

        private async Task UploadDeviceLogsToMicroService()
        {
            string logFileName = Path.Combine(_fileHandler.GetApplicationDirectoryPath(), "Log.txt");
            string logFileContent = _fileHandler.GetFileContentInStringFormat(logFileName);

            // The content is encrypted here only when the logger's UseEncryption is off, using the
            // logger's log-file key.
            if (!_logger.UseEncryption)
            {
                logFileContent = _logger.EncryptWithLogFileKey(logFileContent);
            }

            string deviceId = GetDeviceId();

            DeviceLog requestObject = new DeviceLog
            {
                DeviceId = deviceId.ToUpperInvariant(),
                AppName = Strings.AppName,
                FileName = $"{deviceId}_{_deviceInfo.Model().Replace(" ", "_")}_{DateTime.Now:yyyy-MM-dd_HHmm}",
                FileType = "txt",
                FileContent = logFileContent
            };

            await _microServiceClient.SendDeviceLogsAsync(requestObject);
        }

        private async Task UploadDeviceLogsToTmcSystem(HostSystem activeSystem)
        {
            // The stream is declared outside the try so the finally block can dispose it even when
            // zipping or uploading throws.
            Stream logFileStreamContent = null;
            try
            {
                string deviceId = GetDeviceId();

                string applicationDirectory = _fileHandler.GetApplicationDirectoryPath();
                logFileStreamContent = _fileHandler.GetFileContentInZipFormat(applicationDirectory, "Log.txt", "Logs.zip");

                string fileDescription = $"Logs for System: '{activeSystem.Name}', DeviceId: '{deviceId}' and DeviceName: '{_deviceInfo.DeviceName()}' for Date: '{DateTime.Now:yyyyMMdd}'";

                await _tmcClient.UploadDeviceLog(logFileStreamContent, deviceId, fileDescription);
            }
            finally
            {
                logFileStreamContent?.Dispose();
            }
        }

        private string GetDeviceId()
        {
            string deviceId;
            // An id containing a colon is treated as a MAC address with its colons removed, so
            // "AA:BB:CC" gives "MAC_ADDRESS_AABBCC". Any other id gives "IMEI_" plus the id.
            if (!_deviceInfo.DeviceId().Contains(":"))
                deviceId = "IMEI_" + _deviceInfo.DeviceId();
            else
                deviceId = "MAC_ADDRESS_" + _deviceInfo.DeviceId().Replace(":", "");
            return deviceId;
        }

        private HostSystem GetActiveHostSystem()
        {
            // The provider is resolved from the service locator on each call instead of being
            // injected through the constructor.
            return IoC.ServiceLocator.Resolve<IHostSystemProvider>().GetActiveSystem();
        }
    }
}
