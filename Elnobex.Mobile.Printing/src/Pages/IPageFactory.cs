/*
 * Lists the page kinds of the printing flow and the contract that builds each page bound to a
 * flow.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.Pages
{
    public enum PageType
    {
        PairPrinter,
        TestPrint,
        PrintReceipt,
        Error
    }

    public interface IPageFactory
    {
        ContentPage CreatePage(PageType pageType, IPrintingFlow printingFlow);
    }
}
