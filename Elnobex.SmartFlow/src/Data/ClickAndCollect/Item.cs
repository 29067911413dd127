/*
 * Holds one line of a click-and-collect order as JSON data and derives how much of its planned
 * quantity is still unclaused. Each clause records a reason code and a quantity, and the
 * JsonIgnore members are computed on read and are not serialized.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class Item
    {
        public Item()
        {
            ItemCode = string.Empty;
            PlannedQuantity = 0;
            Clauses = new List<ItemClause>();
        }

        public string ItemCode { get; set; }

        public string ItemBarcode { get; set; }

        public string Description { get; set; }

        public string Currency { get; set; }

        public double Price { get; set; }

        public double OrderedQuantity { get; set; }

        public double PlannedQuantity { get; set; }

        public bool Restricted { get; set; }

        public List<ItemClause> Clauses { get; set; }

        /// <summary>
        /// For example, a planned quantity of 5 with clauses of 2 and 1 leaves 2 unclaused.
        /// </summary>
        [JsonIgnore]
        public double UnclausedQuantity
        {
            get { return PlannedQuantity - ClausedQuantity; }
        }

        [JsonIgnore]
        public double ClausedQuantity
        {
            get
            {
                return Clauses?.Sum(x => x.Quantity) ?? 0;
            }
        }

        /// <summary>
        /// Records one clause for whatever is still unclaused. After the call, UnclausedQuantity
        /// reads 0.
        /// </summary>
        internal void ClauseRemainingQuantity(ReasonCode code)
        {
            Clauses.Add(new ItemClause
            {
                ClauseCode = code,
                Quantity = UnclausedQuantity,
            });
        }

        [JsonIgnore]
        public bool IsClaused
        {
            get { return Clauses?.Any() ?? false; }
        }

        [JsonIgnore]
        public string XPlannedQuantity
        {
            // The invariant culture keeps the decimal point fixed, so 2.5 shows as "x 2.5" in
            // every locale.
            get { return "x " + PlannedQuantity.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
