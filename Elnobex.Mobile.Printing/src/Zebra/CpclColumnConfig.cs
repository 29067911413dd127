/*
 * One table column's width in characters and its text alignment.
 */
namespace Elnobex.Mobile.Printing.Zebra
{
    public class CpclColumnConfig
    {
        public int Width { get; set; }
        public CpclPrintLineAlignment Alignment { get; set; }
    }
}
