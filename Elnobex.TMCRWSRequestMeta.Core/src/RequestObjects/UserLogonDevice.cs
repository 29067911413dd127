/*
 * Describes a device at logon, with its type, app version and flavour, its timezone ID and the
 * version strings of several configuration sets.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class UserLogonDevice
    {
        /// <summary>
        /// Sets every version string and AppFlavour to empty instead of null, but leaves Type and
        /// DeviceTimezoneId null and AppVersion at 0. Newtonsoft runs this constructor before it
        /// applies JSON values, so keys missing from the input keep these defaults, while an
        /// explicit JSON null still sets null.
        /// </summary>
        public UserLogonDevice()
        {
            Type = null;
            ClauseCodeVersion = string.Empty;
            BusinessRulesVersion = string.Empty;
            ConfigVersion = string.Empty;
            CapabilitiesVersion = string.Empty;
            TaskDefinitionsVersion = string.Empty;
            VehicleProfilesVersion = string.Empty;
            DeviceTimezoneId = null;
            AppFlavour = string.Empty;
        }

        public string Type { get; set; }
        public int AppVersion { get; set; }

        public string ClauseCodeVersion { get; set; }

        public string BusinessRulesVersion { get; set; }

        public string ConfigVersion { get; set; }

        public string CapabilitiesVersion { get; set; }

        public string TaskDefinitionsVersion { get; set; }

        public string VehicleProfilesVersion { get; set; }

        [JsonProperty("deviceTimezoneID")]
        public string DeviceTimezoneId { get; set; }

        public string AppFlavour { get; set; }
    }
}
