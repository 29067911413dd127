/*
 * Levels of network access, with Unknown as the zero default when access cannot be classified.
 */
namespace Elnobex.Mobile.Device.DeviceInformation
{
    public enum NetworkAvailability
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
