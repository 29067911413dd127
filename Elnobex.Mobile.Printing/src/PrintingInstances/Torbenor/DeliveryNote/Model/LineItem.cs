/*
 * Describes one printed line, with quantities as integers and price, tax and unit price as
 * preformatted strings. It also offers trimmed display forms of the material numbers.
 */
namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model
{
    public class LineItem
    {
        public string MaterialNumber { get; set; }

        /// <summary>
        /// A free-of-charge line gets a "* " prefix, so " A12 " shows as "* A12". A null number
        /// stays null unless the line is free, in which case it shows as "* ".
        /// </summary>
        public string MaterialNumberDisplayStr => IsFreeOfCharge ? $"* {MaterialNumber?.Trim()}" : MaterialNumber?.Trim();
        public string Description { get; set; }
        public int PlannedQty { get; set; }
        public int ActualQty { get; set; }
        public string PriceStr { get; set; }
        public bool IsFreeOfCharge { get; set; }
        public string CustomerMaterialNumber { get; set; }
        /// <summary>
        /// Unlike the material number, a null customer number becomes an empty string.
        /// </summary>
        public string CustomerMaterialNumberDisplayStr => CustomerMaterialNumber?.Trim() ?? string.Empty;
        public string TaxPercentageStr { get; set; }

        public string UnitPriceStr { get; set; }
    }
}
