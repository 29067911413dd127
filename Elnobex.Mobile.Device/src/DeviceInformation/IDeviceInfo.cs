/*
 * Contract for device details returned as strings. The base DeviceInfo class implements it and
 * platform code subclasses that class.
 */
namespace Elnobex.Mobile.Device.DeviceInformation
{
    public interface IDeviceInfo
    {
        string DeviceId();

        string DeviceName();

        string Model();

        string Version();

        string Manufacturer();

        string DeviceType();

        string Platform();
    }
}
