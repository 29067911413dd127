using Newtonsoft.Json;
using System;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class VehicleProfile
    {
        public string Name { get; set; }
        public bool? IsTrailer { get; set; }
        public double? MaxAxleLoadInKg { get; set; }
        public double? WeightInKg { get; set; }
        public double? MaxLadenWeightInKg { get; set; }
        public string PayloadUom { get; set; }
        public double? PayloadValue { get; set; }
        public bool? IsSecureDoors { get; set; }
        public double? HeightInMetres { get; set; }
        public double? WidthInMetres { get; set; }
        public double? LengthInMetres { get; set; }
        public byte? HazmatType { get; set; }
        public byte? VehicleMaxSpeedLimit { get; set; }
        
        /// <summary>
        /// Kept out of JSON because it is derived on each read. Payload, doors, hazmat and speed
        /// are not needed for it, only the six size and weight values.
        /// </summary>
        [JsonIgnore]
        public bool IsValidForNavigation => HeightInMetres.HasValue &&
                                            WidthInMetres.HasValue &&
                                            LengthInMetres.HasValue &&
                                            WeightInKg.HasValue &&
                                            MaxLadenWeightInKg.HasValue &&
                                            MaxAxleLoadInKg.HasValue;

        /// <summary>
        /// Merges a tractor and trailer profile into one for route planning. If either side is
        /// null, the other is returned as the same instance, not a copy. If both are null, an empty
        /// profile comes back, which is not valid for navigation.
        /// </summary>
        public static VehicleProfile Combine(VehicleProfile profile1, VehicleProfile profile2)
        {
            if (profile1 == null && profile2 == null)
            {
                return new VehicleProfile();
            }

            if (profile1 != null && profile2 == null)
            {
                return profile1;
            }

            if (profile1 == null)
            {
                return profile2;
            }
            
            // Missing values count as zero, so a merged profile always has every number set and
            // passes IsValidForNavigation even when both inputs lacked a value. Name and
            // PayloadUom are not carried over. Lengths and weights are summed, and height, width
            // and axle load take the larger value. For example, heights 4.0 and 4.2 give 4.2, and
            // lengths 6.5 and 13.6 give 20.1. The speed limit takes the lower value; one set on
            // one side only is kept.
            return new VehicleProfile
            {
                IsTrailer = Convert.ToBoolean(profile1.IsTrailer) || Convert.ToBoolean(profile2.IsTrailer),
                MaxAxleLoadInKg = Math.Max(Convert.ToDouble(profile1.MaxAxleLoadInKg), Convert.ToDouble(profile2.MaxAxleLoadInKg)),
                MaxLadenWeightInKg = Convert.ToDouble(profile1.MaxLadenWeightInKg) + Convert.ToDouble(profile2.MaxLadenWeightInKg),
                WeightInKg = Convert.ToDouble(profile1.WeightInKg) + Convert.ToDouble(profile2.WeightInKg),
                PayloadValue = Convert.ToDouble(profile1.PayloadValue) + Convert.ToDouble(profile2.PayloadValue),
                IsSecureDoors = Convert.ToBoolean(profile1.IsSecureDoors) || Convert.ToBoolean(profile2.IsSecureDoors),
                HeightInMetres = Math.Max(Convert.ToDouble(profile1.HeightInMetres), Convert.ToDouble(profile2.HeightInMetres)),
                WidthInMetres = Math.Max(Convert.ToDouble(profile1.WidthInMetres), Convert.ToDouble(profile2.WidthInMetres)),
                LengthInMetres = Convert.ToDouble(profile1.LengthInMetres) + Convert.ToDouble(profile2.LengthInMetres),
                VehicleMaxSpeedLimit = profile1.VehicleMaxSpeedLimit.HasValue && profile2.VehicleMaxSpeedLimit.HasValue
                    ? Math.Min(profile1.VehicleMaxSpeedLimit.Value, profile2.VehicleMaxSpeedLimit.Value)
                    : Convert.ToByte(profile1.VehicleMaxSpeedLimit ?? profile2.VehicleMaxSpeedLimit),
                HazmatType = Math.Max(Convert.ToByte(profile1.HazmatType), Convert.ToByte(profile2.HazmatType))
            };
        }
    }
}
