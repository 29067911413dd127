/*
 * The kinds of vehicle platform, with None as the default value.
 */
namespace Elnobex.SmartFlow.VehiclePlatform
{
    public enum VehiclePlatformType
    {
        None,
        Calvarex,
        Desktop
    }
}
