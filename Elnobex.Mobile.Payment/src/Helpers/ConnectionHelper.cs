/*
 * Checks network reachability through the device connectivity info, either returning it as a bool
 * or throwing NotConnectedException when there is none.
 */
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Payment.Exceptions;

namespace Elnobex.Mobile.Payment.Helpers
{
    public class ConnectionHelper : IConnectionHelper
    {
        private readonly IConnectivityInfo _connectivityInfo;

        public ConnectionHelper(IConnectivityInfo connectivityInfo)
        {
            _connectivityInfo = connectivityInfo;
        }

        public bool HasConnection()
        {
            var network = _connectivityInfo.GetNeworkAvailability();

            // Unknown availability is treated the same as no network, so only a known connection
            // counts as connected.
            return network != NetworkAvailability.None && network != NetworkAvailability.Unknown;
        }

        public void EnsureHasConnection()
        {
            if (!HasConnection())
            {
                throw new NotConnectedException("No network connectivity");
            }
        }
    }
}
