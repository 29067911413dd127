/*
 * Holds a named location with two address lines, printed as a block.
 */
namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models
{
    public class Site
    {
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
    }
}
