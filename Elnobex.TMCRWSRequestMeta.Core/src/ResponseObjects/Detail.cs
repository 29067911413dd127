/*
 * One line of a consignment, or one container. It holds references, barcodes, planned quantity,
 * weight and volume, and loaded weight.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class Detail
    {
        public string DetailRef { get; set; }
        public string CustomerDetailRef { get; set; }
        /// <summary>
        /// The planned quantity is a float, unlike the decimal weights and volumes in this class.
        /// </summary>
        public float PlannedQty { get; set; }
        public string Barcode { get; set; }
        public int QtyPrecision { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
        public string Category { get; set; }
        public decimal? PlannedVolume { get; set; }
        public decimal? PlannedWeight { get; set; }
        public string ProductTypeDescription { get; set; }
        public string LocationBarcode { get; set; }
        public string ParentRef { get; set; }
        public int Id { get; set; }
        public bool? HighValue { get; set; }
        /// <summary>
        /// Nullable short, so it is null when no sequence is given and at most 32767 otherwise.
        /// </summary>
        public short? DetailSequence { get; set; }
        /// <summary>
        /// CaseSize is a plain int, so it reads as 0 when the response omits it.
        /// </summary>
        public int CaseSize { get; set; }
        public string CustomerContainerId { get; set; }
        /// <summary>
        /// LoadedWeight is nullable, so it stays null until a weight is present.
        /// </summary>
        public decimal? LoadedWeight { get; set; }
    }
}
