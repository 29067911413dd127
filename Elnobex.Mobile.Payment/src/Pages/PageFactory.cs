/*
 * Builds the Xamarin.Forms pages of a payment flow: every method asks the injected view model
 * factory for the matching view model and wraps it in a new page. Most methods hand the payment
 * flow to that factory. The web view page gets only a URL. The card payment page also gets an
 * optional token id. The under/overpayment clause and record wallet pages come back as
 * ContentPageWithResult instead of a plain ContentPage.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;

namespace Elnobex.Mobile.Payment.Pages
{
    /// <summary>
    /// Leaves this class out of code coverage reports.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PageFactory : IPageFactory
    {
        /// <summary>
        /// The only state, set once in the constructor and shared by all the create methods.
        /// </summary>
        private readonly IViewModelFactory _viewModelFactory;
        public PageFactory(IViewModelFactory viewModelFactory)
        {
            _viewModelFactory = viewModelFactory;
        }

        public Xamarin.Forms.ContentPage CreateErrorPage(IPaymentFlow paymentFlow)
        {
            return new ErrorPage(_viewModelFactory.CreateViewModel<ErrorPageViewModel>(paymentFlow));
        }

        public Xamarin.Forms.ContentPage CreateSummaryPage(IPaymentFlow paymentFlow)
        {
            return new SummaryPage(_viewModelFactory.CreateViewModel<SummaryViewModel>(paymentFlow));
        }

        /// <summary>
        /// Pairs SummaryPageV2 with SummaryViewModelV2; callers choose between this and
        /// CreateSummaryPage.
        /// </summary>
        public Xamarin.Forms.ContentPage CreateSummaryPageV2(IPaymentFlow paymentFlow)
        {
            return new SummaryPageV2(_viewModelFactory.CreateViewModel<SummaryViewModelV2>(paymentFlow));
        }
        public Xamarin.Forms.ContentPage CreateCashPaymentPage(IPaymentFlow paymentFlow)
        {
            return new CashPaymentPage(_viewModelFactory.CreateViewModel<CashPaymentViewModel>(paymentFlow));
        }

        public Xamarin.Forms.ContentPage CreateChequePaymentPage(IPaymentFlow paymentFlow)
        {
            return new ChequePaymentPage(_viewModelFactory.CreateViewModel<ChequePaymentViewModel>(paymentFlow));
        }

        public Xamarin.Forms.ContentPage CreateCardSelectionPage(IPaymentFlow paymentFlow)
        {
            return new CardSelectionPage(_viewModelFactory.CreateViewModel<CardSelectionViewModel>(paymentFlow));
        }

        /// <summary>
        /// When the token id is omitted, null is still passed to the factory under the same name.
        /// </summary>
        public Xamarin.Forms.ContentPage CreateWorldpayCardPaymentPage(IPaymentFlow paymentFlow, int? previousCardPaymentTokenIdToUse = null)
        {
            // nameof ties the name handed to the factory to this parameter, so renaming the
            // parameter changes that string too.
            return new WorldpayCardPaymentPage(_viewModelFactory.CreateViewModel<WorldpayCardPaymentViewModel>(paymentFlow, nameof(previousCardPaymentTokenIdToUse), previousCardPaymentTokenIdToUse));
        }

        public Xamarin.Forms.ContentPage CreateCannotPayPage(IPaymentFlow paymentFlow)
        {
            return new CannotPayPage(_viewModelFactory.CreateViewModel<CannotPayViewModel>(paymentFlow));
        }

        public Xamarin.Forms.ContentPage CreateCompletePage(IPaymentFlow paymentFlow)
        {
            return new CompletePage(_viewModelFactory.CreateViewModel<CompleteViewModel>(paymentFlow));
        }

        /// <summary>
        /// No payment flow here; the URL is the only value passed, as a name and value pair.
        /// </summary>
        public Xamarin.Forms.ContentPage CreateWebViewPage(string url)
        {
            return new WebViewPage(_viewModelFactory.CreateViewModel<WebViewPageViewModel>(nameof(url), url));
        }

        public ContentPageWithResult CreateUnderOverClausePage(IPaymentFlow paymentFlow)
        {
            return new UnderOverpaymentClausePage(_viewModelFactory.CreateViewModel<UnderOverpaymentClauseViewModel>(paymentFlow));
        }

        public ContentPageWithResult CreateRecordWalletPage(IPaymentFlow paymentFlow)
        {
            return new RecordWalletPage(_viewModelFactory.CreateViewModel<RecordWalletPageViewModel>(paymentFlow));
        }
    }
}
