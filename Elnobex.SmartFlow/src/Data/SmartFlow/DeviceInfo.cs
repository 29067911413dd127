/*
 * Describes the device for JSON exchange: DeviceInfo wraps one Device under the "device" key, and
 * each Device property maps to the JSON name in its attribute.
 */
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class DeviceInfo
    {
        [JsonProperty("device")] public Device Device { get; set; }
    }

    public class Device
    {
        [JsonProperty("type")] public string Type { get; set; }

        [JsonProperty("appVersion")] public string AppVersion { get; set; }

        /// <summary>
        /// This JSON name differs from the property name.
        /// </summary>
        [JsonProperty("DCM6LockdownAppVersion")]
        public string LockdownAppVersion { get; set; }

        [JsonProperty("phoneNumber")] public string PhoneNumber { get; set; }

        [JsonProperty("supportsMessages")] public bool SupportsMessages { get; set; }

        [JsonProperty("capabilitiesVersion")] public string CapabilitiesVersion { get; set; }
    }
}
