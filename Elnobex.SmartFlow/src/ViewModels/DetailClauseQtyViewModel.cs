/*
 * Holds the bounds and entered value of a clause quantity, with string forms rounded to
 * QtyPrecision decimals, e.g. precision 0 turns 2.6 into "3"; JSON serialisation skips those
 * strings.
 */
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.ViewModels
{
    public class DetailClauseQtyViewModel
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
