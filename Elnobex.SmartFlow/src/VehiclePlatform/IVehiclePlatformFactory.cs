/*
 * Contract for getting the vehicle platform for a given platform type.
 */
namespace Elnobex.SmartFlow.VehiclePlatform
{
    public interface IVehiclePlatformFactory
    {
        IVehiclePlatform GetVehiclePlatform(VehiclePlatformType vehiclePlatformType);
    }
}
