using Elnobex.SmartFlow.VehiclePlatform;
using Elnobex.SmartFlow.Droid.VehiclePlatform.Calvarex;
using Elnobex.SmartFlow.Exceptions;
using Xamarin.Forms;

[assembly: Dependency(typeof(Elnobex.SmartFlow.Droid.VehiclePlatform.VehiclePlatformFactory))]

namespace Elnobex.SmartFlow.Droid.VehiclePlatform
{
    /// <summary>
    /// Maps a platform type to its adapter. Only Calvarex is handled; any other value throws, so
    /// adding a platform needs a new case here.
    /// </summary>
    public class VehiclePlatformFactory : IVehiclePlatformFactory
    {
        public IVehiclePlatform GetVehiclePlatform(VehiclePlatformType vehiclePlatformType)
        {
            switch (vehiclePlatformType)
            {
                case VehiclePlatformType.Calvarex:
                    return new CalvarexVehiclePlatform();
                default:
                    throw new VehiclePlatformException($"Unsupported vehicle platform: {vehiclePlatformType}");
            }
        }
    }
}
