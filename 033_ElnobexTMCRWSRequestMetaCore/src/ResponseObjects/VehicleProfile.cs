using System.Diagnostics;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class VehicleProfile
    {
        public string Name { get; set; }
        public bool? IsTrailer { get; set; }
        public double? MaxAxleLoadInKg { get; set; }
        public double? WeightInKg { get; set; }
        public double? MaxLadenWeightInKg { get; set; }
        public double? PayloadValue { get; set; }

        /// <summary>
        /// Maps to "payloadUOM".
        /// </summary>
        [JsonProperty("payloadUOM")]
        public string PayloadUom { get; set; }
    }
}
