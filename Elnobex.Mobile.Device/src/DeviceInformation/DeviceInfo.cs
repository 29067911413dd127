/*
 * Platform-neutral IDeviceInfo base class that reads most values from
 * Xamarin.Essentials.DeviceInfo. Each platform subclass supplies only the device identifier.
 */
namespace Elnobex.Mobile.Device.DeviceInformation
{
    public abstract class DeviceInfo : IDeviceInfo
    {
        public abstract string GetIdentifier();

        /// <summary>
        /// Only DeviceId goes through the abstract GetIdentifier, so it is the one value that
        /// differs between subclasses.
        /// </summary>
        public string DeviceId() => GetIdentifier();

        public string DeviceName() => Xamarin.Essentials.DeviceInfo.Name;

        public string Model() => Xamarin.Essentials.DeviceInfo.Model;

        public string Version() => Xamarin.Essentials.DeviceInfo.VersionString;

        public string Manufacturer() => Xamarin.Essentials.DeviceInfo.Manufacturer;

        /// <summary>
        /// ToString on these Essentials values gives their text names, not numbers.
        /// </summary>
        public string DeviceType() => Xamarin.Essentials.DeviceInfo.DeviceType.ToString();

        public string Platform() => Xamarin.Essentials.DeviceInfo.Platform.ToString();
    }
}
