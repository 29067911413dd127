/*
 * Produces a per-device identifier string and registers itself as a platform dependency.
 * GetIdentifier picks its source by Android version. From Q up it uses a random ID kept in a file
 * in the app's files directory. Older versions try the IMEI or legacy device ID, then the text
 * already in that same file, then the wlan0 hardware address, which is also written into the file.
 * Every failure ends in the fixed unknown value.
 */
using System;
using System.IO;
using System.Text;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Device.IO;
using Xamarin.Essentials;
using Environment = System.Environment;
using DeviceInfo = Elnobex.Mobile.Device.DeviceInformation.DeviceInfo;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Device.Droid.DeviceInfoAndroid))]
namespace Elnobex.Mobile.Device.Droid
{
    public class DeviceInfoAndroid : DeviceInfo
    {
        private const string DeviceIdFilename = "DeviceId.txt";
        private const string UnknownIdentifier = "UNKNOWN";
        private const int DeviceIdLength = 20;
        /// <summary>
        /// Set once from the current activity's files directory; if that directory is null, the
        /// path is just the bare file name, as a relative path.
        /// </summary>
        private readonly string _filePath;

        public DeviceInfoAndroid()
        {
            string filesDir =
#pragma warning disable CA1416 // Validate platform compatibility
                Xamarin.Essentials.Platform.CurrentActivity.FilesDir?.AbsolutePath ?? string.Empty;
#pragma warning restore CA1416 // Validate platform compatibility
            _filePath = Path.Combine(filesDir, DeviceIdFilename);
        }

        public override string GetIdentifier()
        {
            try
            {
                // From Q onward no other source is tried; the persisted random ID is returned
                // directly.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Q)
                {
                    return GetDeviceId();
                }

                var deviceImei = GetDeviceImei();

                if (!string.IsNullOrWhiteSpace(deviceImei))
                {
                    return deviceImei;
                }

                // Reads the shared file, so a value stored earlier by GetMACAddressForInterface or
                // GetDeviceId is reused before the network interface is queried again.
                var cachedMacAddress = GetCachedMacAddress();

                if (!string.IsNullOrWhiteSpace(cachedMacAddress))
                {
                    return cachedMacAddress;
                }

                cachedMacAddress = GetMACAddressForInterface("wlan0");

                if (!string.IsNullOrWhiteSpace(cachedMacAddress))
                {
                    return cachedMacAddress;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return UnknownIdentifier;
        }

        private string GetDeviceId()
        {
            string id = string.Empty;

            if (File.Exists(_filePath))
            {
                id = File.ReadAllText(_filePath);
            }

            // A missing file, or one holding only whitespace, gets a fresh ID written into it.
            if (string.IsNullOrWhiteSpace(id))
            {
                // With its four dashes removed, a UUID string has 32 hex digits, so the check
                // below keeps the last 20 of them, starting at index 12.
                string uuid = Java.Util.UUID.RandomUUID()?.ToString().Replace("-", "") ?? UnknownIdentifier;
                id = uuid.Length > DeviceIdLength
                    ? uuid.Substring(uuid.Length - DeviceIdLength, DeviceIdLength)
                    : uuid;

                File.WriteAllText(_filePath, id);
            }

            return id;
        }

        private static string GetDeviceImei()
        {
            try
            {
                var telephonyManager = (Android.Telephony.TelephonyManager)Xamarin.Essentials.Platform.CurrentActivity
                    .GetSystemService(Android.Content.Context.TelephonyService);

                // Reads SIM slot 0 on Oreo and later, otherwise the older DeviceId property; any
                // exception, including a failed cast, yields null.
                return Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O
                    ? telephonyManager.GetImei(0)
                    : telephonyManager.DeviceId;
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        public string GetCachedMacAddress()
        {
            var macAddress = string.Empty;

            try
            {
                if (File.Exists(_filePath))
                {
                    macAddress = File.ReadAllText(_filePath);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return macAddress;
        }

        public string GetMACAddressForInterface(string interfaceName)
        {
            if (string.IsNullOrWhiteSpace(interfaceName))
            {
                return null;
            }

            var macAddress = string.Empty;
            // Null when no interface has that name or it has no hardware address.
            var macBytes = Java.Net.NetworkInterface.GetByName(interfaceName)?.GetHardwareAddress();

            if (macBytes != null && macBytes.Length > 0)
            {
                var macAddressBuilder = new StringBuilder();
                foreach (var b in macBytes)
                {
                    // Masking with 0xFF and using X2 gives two uppercase hex digits per byte, so
                    // 10 becomes "0A"; six bytes give 17 characters once the trailing colon is
                    // removed below.
                    macAddressBuilder.Append((b & 0xFF).ToString("X2") + ":");
                }

                macAddress = macAddressBuilder.ToString().Remove(macAddressBuilder.Length - 1);
            }

            // The file is written even when no address was found, so an empty string replaces
            // whatever it held.
            File.WriteAllText(_filePath, macAddress);

            return macAddress;
        }
    }
}
