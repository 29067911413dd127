/*
 * Reads optional settings from a JSON file in the external directory and reports whether that file
 * can be found. Below Android 13 finding it depends on storage read permission. When the file
 * cannot be seen, IsSubContractor is true and ReadSettingsFile returns null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.Logging;
using Newtonsoft.Json;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace Elnobex.SmartFlow.Helpers
{
    public class SettingsFileReader : ISettingsFileReader
    {
        private const string SettingsFile = "smartflow-settings.json";

        private readonly ILogger _logger;
        private readonly IFileHandler _fileHandler;
        private readonly IPermissionsWrapper _permissionsWrapper;

        public SettingsFileReader(IFileHandler fileHandler, IPermissionsWrapper permissionsWrapper, ILogger logger)
        {
            _fileHandler = fileHandler ?? throw new ArgumentNullException(nameof(fileHandler));
            _permissionsWrapper =
                permissionsWrapper ?? throw new ArgumentNullException(nameof(permissionsWrapper));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private string FilePath => Path.Combine(_fileHandler.GetExternalDirectoryPath(), SettingsFile);

        /// <summary>
        /// Each read of this property runs the full async check synchronously, with no caching, so
        /// IsSubContractor and ReadSettingsFile each do their own check and may each trigger a
        /// permission request.
        /// </summary>
        private bool FileExists => CheckFileExistsAsync().GetAwaiter().GetResult();

        /// <summary>
        /// This is true whenever the file cannot be confirmed, including when storage read
        /// permission is not granted.
        /// </summary>
        public bool IsSubContractor => !FileExists;

        /// <summary>
        /// Returns null when the file is absent, empty or whitespace, or when reading or
        /// deserialising throws; such exceptions are logged at Error level and not rethrown.
        /// </summary>
        public SettingsFile ReadSettingsFile()
        {
            SettingsFile settingsFileObject = null;
            _logger.LogMessage(LogLevel.Verbose, nameof(ReadSettingsFile));

            try
            {
                if (FileExists)
                {
                    var content = _fileHandler.ReadTextFile(FilePath);
                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        settingsFileObject = JsonConvert.DeserializeObject<SettingsFile>(content);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }

            return settingsFileObject;
        }

        private async Task<bool> CheckFileExistsAsync()
        {
            // On Android 13 and later the permission is not consulted, the log line always records
            // Granted, and the existence check runs directly.
            if (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13)
            {
                _logger.LogMessage(LogLevel.Verbose, $"{nameof(CheckFileExistsAsync)} storageReadPermissionStatus={PermissionStatus.Granted}");
                return _fileHandler.CheckIfFileExists(FilePath);
            }
            else
            {
                // On the main thread the current status is only checked; off it, the request,
                // which may prompt the user, is run on the main thread.
                var storageReadPermissionStatus = MainThread.IsMainThread
                    ? await _permissionsWrapper.CheckStatusAsync<StorageRead>().ConfigureAwait(false)
                    : await MainThread.InvokeOnMainThreadAsync(() => _permissionsWrapper.RequestAsync<StorageRead>())
                        .ConfigureAwait(false);
                if (storageReadPermissionStatus != PermissionStatus.Granted)
                {
                    _logger.LogMessage(LogLevel.Verbose,
                        $"{nameof(CheckFileExistsAsync)} storageReadPermissionStatus={storageReadPermissionStatus}");
                }

                // Existence is checked only when permission was granted; otherwise the result is
                // false.
                return storageReadPermissionStatus == PermissionStatus.Granted && _fileHandler.CheckIfFileExists(FilePath);
            }
        }
    }
}
