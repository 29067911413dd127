/*
 * Turns a PageType into a new Xamarin.Forms page, resolving the matching view model through the
 * service locator and handing it the given printing flow under the name "printingFlow".
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Printing.ViewModels;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.Pages
{
    [ExcludeFromCodeCoverage]
    public class PageFactory : IPageFactory
    {
        public ContentPage CreatePage(PageType pageType, IPrintingFlow printingFlow)
        {
            // Stays null for any PageType without a case below, so callers get null for such
            // values.
            ContentPage result = null;

            switch (pageType)
            {
                // Each case constructs a new page instance on every call.
                case PageType.PairPrinter:
                    result = new PairPrinterPage(ServiceLocator.Resolve<PairPrinterViewModel>("printingFlow", printingFlow));
                    break;

                case PageType.TestPrint:
                    result = new TestPrintPage(ServiceLocator.Resolve<TestPrintViewModel>("printingFlow", printingFlow));
                    break;

                case PageType.PrintReceipt:
                    result = new PrintReceiptPage(ServiceLocator.Resolve<PrintReceiptViewModel>("printingFlow", printingFlow));
                    break;

                case PageType.Error:
                    result = new ErrorPage(ServiceLocator.Resolve< ErrorPageViewModel>("printingFlow", printingFlow));
                    break;
            }

            return result;
        }
    }
}
