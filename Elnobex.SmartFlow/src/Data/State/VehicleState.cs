/*
 * Holds the chosen vehicle's identity and dimensions. A null dimension means no value has been
 * set.
 */
namespace Elnobex.SmartFlow.Data.State
{
    public class VehicleState
    {
        public string VehicleId { get; set; }
        public string VehicleProfileName { get; set; }
        public double? HeightInMetres { get; set; }
        public double? WidthInMetres { get; set; }
        public double? LengthInMetres { get; set; }
        public double? WeightInKg { get; set; }
    }
}
