/*
 * One detail line of a consignment, with references, a scan flag, per-line clauses, a category and
 * the planned quantity.
 */
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class PodPocDetail
    {
        public int Id { get; set; }
        public string DetailRef { get; set; }
        public string CustomerDetailRef { get; set; }
        public bool BarcodeScanned { get; set; }
        public string LocationBarcodeExemptReference { get; set; }
        public bool IsAdhoc { get; set; }
        public IList<PodPocDetailClause> Clauses { get; set; }
        /// <summary>
        /// Stored as an int next to PlannedQty; this class does not round PlannedQty by it.
        /// </summary>
        public int QtyPrecision { get; set; }
        /// <summary>
        /// A float, so planned quantities can be fractional within single-precision limits.
        /// </summary>
        public float PlannedQty { get; set; }
        public string Category { get; set; }
    }
}
