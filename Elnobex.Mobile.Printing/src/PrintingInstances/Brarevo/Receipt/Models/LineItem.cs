/*
 * Holds one item row of a receipt's item table, with its quantity as a double.
 */
namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models
{
    public class LineItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Units { get; set; }
        public double ActualQty { get; set; }
    }
}
