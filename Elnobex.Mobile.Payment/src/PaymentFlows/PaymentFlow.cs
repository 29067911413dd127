using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Model;
using Elnobex.Mobile.Payment.Pages;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Payment.PaymentFlows
{
    /// <summary>
    /// Holds the state of one payment: the model read from the calling application under the data
    /// id, and the app state kept inside it so a stopped payment can be resumed.
    /// </summary>
    public class PaymentFlow : IPaymentFlow
    {
        private readonly ILogger _logger;
        private readonly IPageFactory _pageFactory;
        private readonly INavigationService _navigationService;
        private readonly IPaymentDataProvider _paymentDataProvider;
        private Action _onComplete;
        private string _dataId;

        public PaymentFlow(ILogger logger, IPageFactory pageFactory, INavigationService navigationService, IPaymentDataProvider paymentDataProvider)
        {
            _logger = logger;
            _pageFactory = pageFactory;
            _navigationService = navigationService;
            _paymentDataProvider = paymentDataProvider;
        }

        public AppState AppState { get; private set; }

        public PaymentModel PaymentModel { get; private set; }

        /// <summary>
        /// A missing model shows the error page. The receipt-style summary is shown when the model
        /// carries receipt data. A card result URL left from a stopped run opens the card page,
        /// which validates that URL again instead of starting a new payment.
        /// </summary>
        public async Task StartOrResumePaymentFlowAsync(string dataId, Action onComplete)
        {
            _dataId = dataId;
            _onComplete = onComplete;

            _logger.LogMessage(LogLevel.Debug, $"Starting payment flow for DataId: {_dataId}");

            PaymentModel = _paymentDataProvider.GetPaymentModel(dataId);

            if (PaymentModel == null)
            {
                _logger.LogMessage(LogLevel.Error, "No payment model");
                await _navigationService.ReplaceRootAsync(_pageFactory.CreateErrorPage(this));
                return;
            }

            AppState = (string.IsNullOrWhiteSpace(PaymentModel.AppStateJson) ? null : JsonConvert.DeserializeObject<AppState>(PaymentModel.AppStateJson)) ?? new AppState();
            PaymentModel.LogAmounts(_logger);

            var summaryPage = PaymentModel.ReceiptData != null ? _pageFactory.CreateSummaryPageV2(this) : _pageFactory.CreateSummaryPage(this);
            await _navigationService.ReplaceRootAsync(summaryPage);

            if (!string.IsNullOrWhiteSpace(AppState.WorldpayResultUrlToValidate))
            {
                _logger.LogMessage(LogLevel.Info, "Resuming card payment with a result url to validate");
                await DisplayCardPaymentPageAsync();
            }
        }

        public Task DisplayCashPaymentPageAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying cash payment page.");
            return _navigationService.PushAsync(_pageFactory.CreateCashPaymentPage(this));
        }

        public Task DisplayCardSelectionPageAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying card selection page.");
            return _navigationService.PushAsync(_pageFactory.CreateCardSelectionPage(this));
        }

        public Task DisplayCardPaymentPageAsync(int? previousCardPaymentTokenIdToUse = null)
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying card payment page.");
            return _navigationService.PushAsync(_pageFactory.CreateWorldpayCardPaymentPage(this, previousCardPaymentTokenIdToUse));
        }

        public Task DisplayChequePaymentPageAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying cheque payment page.");
            return _navigationService.PushAsync(_pageFactory.CreateChequePaymentPage(this));
        }

        public Task DisplayCannotPayPageAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying cannot pay page.");
            return _navigationService.PushAsync(_pageFactory.CreateCannotPayPage(this));
        }

        /// <summary>
        /// Replaces the root, so the user cannot go back to the payment pages once paid.
        /// </summary>
        public Task DisplayCompletePageAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying complete page.");
            return _navigationService.ReplaceRootAsync(_pageFactory.CreateCompletePage(this));
        }

        public Task<bool> DisplayUnderOverPaymentAsModalAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying under/overpayment clause page.");
            return _navigationService.DisplayPageAndWaitForResultAsync(_pageFactory.CreateUnderOverClausePage(this));
        }

        public Task<bool> DisplayRecordWalletPageAsModalAsync()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying record wallet page.");
            return _navigationService.DisplayPageAndWaitForResultAsync(_pageFactory.CreateRecordWalletPage(this));
        }

        /// <summary>
        /// Replaces the completion callback, so CompleteFlow then runs this one.
        /// </summary>
        public Task DisplayErrorPageAsync(Action onComplete)
        {
            _onComplete = onComplete;
            _logger.LogMessage(LogLevel.Debug, "Displaying error page.");
            return _navigationService.ReplaceRootAsync(_pageFactory.CreateErrorPage(this));
        }

        public Task DisplayDataProcessingAgreementPage()
        {
            _logger.LogMessage(LogLevel.Debug, "Displaying data processing agreement page.");
            return _navigationService.PushAsync(_pageFactory.CreateWebViewPage(PaymentModel.DataProcessingAgreementUrl));
        }

        public void CompleteFlow()
        {
            _logger.LogMessage(LogLevel.Debug, "Payment flow completed.");
            _onComplete?.Invoke();
        }

        /// <summary>
        /// The app state is stored inside the model, so both are written back together under the
        /// data id of the start call.
        /// </summary>
        public void SavePaymentModel()
        {
            _logger.LogMessage(LogLevel.Debug, "Saving payment model");
            PaymentModel.AppStateJson = JsonConvert.SerializeObject(AppState);
            if (!_paymentDataProvider.SavePaymentModel(_dataId, PaymentModel))
            {
                _logger.LogMessage(LogLevel.Error, "Failed to save payment model");
            }
        }

        public void ResetCardPaymentAppState()
        {
            AppState.CardPaymentAmount = 0;
            AppState.WorldpayPaymentUrl = null;
            AppState.CardPaymentReferenceId = null;
            AppState.WorldpayResultUrlToValidate = null;
            SavePaymentModel();
        }

        public void CompleteCurrentPageWithResult()
        {
            _navigationService.CompleteCurrentPageWithResult();
        }
    }
}
