/*
 * Reads the current network state from Xamarin.Essentials Connectivity and converts it to this
 * library's own ConnectionType and NetworkAvailability enums. Callers then do not depend on
 * Essentials types directly.
 */
namespace Elnobex.Mobile.Device.DeviceInformation
{
    using System.Linq;
    using Xamarin.Essentials;

    public class ConnectivityInfo : IConnectivityInfo
    {
        /// <summary>
        /// When several profiles are active, the fixed order of checks picks WiFi first, then
        /// Ethernet, then Cellular. A device on both WiFi and Cellular reports WiFi. Bluetooth is
        /// never returned, and an empty or unmatched profile list gives Other.
        /// </summary>
        public ConnectionType GetConnectionType()
        {
            var profiles = Connectivity.ConnectionProfiles.ToList();

            if (profiles.Contains(ConnectionProfile.WiFi))
                return ConnectionType.WiFi;

            if (profiles.Contains(ConnectionProfile.Ethernet))
                return ConnectionType.Ethernet;

            if (profiles.Contains(ConnectionProfile.Cellular))
                return ConnectionType.Cellular;

            return ConnectionType.Other;
        }

        /// <summary>
        /// Each known NetworkAccess value maps to the enum member of the same name.
        /// NetworkAccess.Unknown and any other value fall to the default and give Unknown.
        /// </summary>
        public NetworkAvailability GetNeworkAvailability()
        {
            switch (Connectivity.NetworkAccess)
            {
                case NetworkAccess.None:
                    return NetworkAvailability.None;
                case NetworkAccess.Local:
                    return NetworkAvailability.Local;
                case NetworkAccess.ConstrainedInternet:
                    return NetworkAvailability.ConstrainedInternet;
                case NetworkAccess.Internet:
                    return NetworkAvailability.Internet;
                default:
                    return NetworkAvailability.Unknown;
            }
        }
    }
}
