/*
 * The states a vehicle platform can report, with Unknown as the default value.
 */
namespace Elnobex.SmartFlow.VehiclePlatform
{
    public enum VehiclePlatformState
    {
        Unknown,
        NoPlatformExists,
        Initialized,
        Connected,
        Disconnected,
        Stopped
    }
}
