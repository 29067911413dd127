/*
 * Creates the Xamarin.Forms pages of a payment flow, most of them from the shared IPaymentFlow
 * passed in. Two methods return ContentPageWithResult rather than a plain ContentPage.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.Pages
{
    public interface IPageFactory
    {        
        ContentPage CreateErrorPage(IPaymentFlow paymentFlow);
        ContentPage CreateSummaryPage(IPaymentFlow paymentFlow);
        ContentPage CreateSummaryPageV2(IPaymentFlow paymentFlow);
        ContentPage CreateCashPaymentPage(IPaymentFlow paymentFlow);
        ContentPage CreateChequePaymentPage(IPaymentFlow paymentFlow);
        ContentPage CreateCardSelectionPage(IPaymentFlow paymentFlow);
        /// <summary>
        /// The card token id defaults to null, so callers may leave it out.
        /// </summary>
        ContentPage CreateWorldpayCardPaymentPage(IPaymentFlow paymentFlow, int? previousCardPaymentTokenIdToUse = null);
        ContentPage CreateCannotPayPage(IPaymentFlow paymentFlow);
        ContentPage CreateCompletePage(IPaymentFlow paymentFlow);
        /// <summary>
        /// This is the only method that takes a URL instead of the payment flow.
        /// </summary>
        ContentPage CreateWebViewPage(string url);
        ContentPageWithResult CreateUnderOverClausePage(IPaymentFlow paymentFlow);
        ContentPageWithResult CreateRecordWalletPage(IPaymentFlow paymentFlow);
    }
}
