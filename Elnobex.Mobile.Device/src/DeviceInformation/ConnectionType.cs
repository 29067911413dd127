/*
 * Kinds of network connection that IConnectivityInfo can report.
 */
namespace Elnobex.Mobile.Device.DeviceInformation
{
    public enum ConnectionType
    {
        Bluetooth = 0,
        Cellular = 1,
        Ethernet = 2,
        WiFi = 3,
        Other = 4
    }
}
