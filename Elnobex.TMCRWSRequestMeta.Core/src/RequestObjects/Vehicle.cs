/*
 * Vehicle choice for logon, made of a vehicle device and a nullable flag for falling back to the
 * previously associated vehicle.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class Vehicle
    {
        public VehicleDevice Device { get; set; }
        public bool? DefaultToPreviouslyAssociatedVehicle { get; set; }
    }
}
