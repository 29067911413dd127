/*
 * Holds a vehicle's profile read from JSON by Newtonsoft.Json: its size, weights, payload and
 * hazardous-goods type.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    /// <summary>
    /// The debugger steps over these accessors rather than into them.
    /// </summary>
    [DebuggerNonUserCode]
    public class VehicleProfile
    {
        public string Name { get; set; }
        /// <summary>
        /// Nullable, like every value here, so a missing or null field stays null rather than
        /// becoming zero or false.
        /// </summary>
        public bool? IsTrailer { get; set; }
        public double? MaxAxleLoadInKg { get; set; }
        public double? WeightInKg { get; set; }
        public double? MaxLadenWeightInKg { get; set; }
        /// <summary>
        /// Its unit comes from PayloadUom.
        /// </summary>
        public double? PayloadValue { get; set; }

        /// <summary>
        /// Maps to "payloadUOM".
        /// </summary>
        [JsonProperty("payloadUOM")]
        public string PayloadUom { get; set; }
        public bool? IsSecureDoors { get; set; }
        public double? HeightInMetres { get; set; }
        public double? WidthInMetres { get; set; }
        public double? LengthInMetres { get; set; }
        public byte? HazmatType { get; set; }

        /// <summary>
        /// Settings for the CoPilot navigation app, such as the speed limit.
        /// </summary>
        public CopilotSettings Copilot { get; set; }
    }
}
