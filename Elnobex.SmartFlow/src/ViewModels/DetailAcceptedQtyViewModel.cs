/*
 * Holds the bounds and entered value of an accepted quantity, with string forms fixed to
 * QtyPrecision decimals, e.g. precision 2 turns 3.5 into "3.50"; JSON serialisation skips those
 * strings.
 */
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.ViewModels
{
    public class DetailAcceptedQtyViewModel
    {
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
        public float EnteredQty { get; set; }
        public int QtyPrecision { get; set; }
        [JsonIgnore] public string MinValueStr => MinValue.ToString($"F{QtyPrecision}");
        [JsonIgnore] public string MaxValueStr => MaxValue.ToString($"F{QtyPrecision}");
        [JsonIgnore] public string EnteredQtyStr => EnteredQty.ToString($"F{QtyPrecision}");
    }
}
