/*
 * Plain data holder for a print job: the printer address and culture, the instance name, the
 * layout and the data to print.
 */
namespace Elnobex.Mobile.Printing.Models
{
    public class PrintingModel
    {
        public string PrinterAddress { get; set; }

        public string PrinterCultureName { get; set; }

        public string Instance { get; set; }

        public string Layout { get; set; }

        public string Data { get; set; }
    }
}
