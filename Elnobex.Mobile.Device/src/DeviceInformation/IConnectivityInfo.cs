/*
 * Contract for reading connection type and network availability, implemented by ConnectivityInfo.
 */
namespace Elnobex.Mobile.Device.DeviceInformation
{
    public interface IConnectivityInfo
    {
        ConnectionType GetConnectionType();

        NetworkAvailability GetNeworkAvailability();
    }
}
