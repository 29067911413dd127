/*
 * Holds a vehicle's id together with its navigation profile's name, size and weight, copied from a
 * Resource response object.
 */
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// The vehicle configured on the device, with the size and weight of its profile for
    /// navigation.
    /// </summary>
    public class Vehicle
    {
        /// <summary>
        /// Leaves every property null, to be set afterwards.
        /// </summary>
        public Vehicle()
        {
        }

        /// <summary>
        /// A resource without a Profile leaves the profile name and all four measurements null; the
        /// resource itself must not be null.
        /// </summary>
        public Vehicle(Resource resource, string vehicleId)
        {
            VehicleId = vehicleId;
            VehicleProfileName = resource.Profile?.Name;
            HeightInMetres = resource.Profile?.HeightInMetres;
            LengthInMetres = resource.Profile?.LengthInMetres;
            WidthInMetres = resource.Profile?.WidthInMetres;
            WeightInKg = resource.Profile?.WeightInKg;
        }

        public string VehicleId { get; set; }
        public string VehicleProfileName { get; set; }
        public double? HeightInMetres { get; set; }
        public double? WidthInMetres { get; set; }
        public double? LengthInMetres { get; set; }
        public double? WeightInKg { get; set; }
    }
}
