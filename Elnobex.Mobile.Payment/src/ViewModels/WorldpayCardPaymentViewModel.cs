/*
 * View model behind the card payment web-view page. It holds bindable state and hands payment
 * start and result validation to two helper objects, passing itself in so that they set its
 * properties. Initialize and the retry command both go through OnRetry, which revalidates a saved
 * result URL if one exists and otherwise starts a new payment request. During navigation, result
 * URLs are intercepted: success and pending results are saved and validated, while cancelled,
 * error and failed results show a retryable error. Page load failures and SSL errors also show a
 * retryable error.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Services;
using Elnobex.Mobile.Payment.ViewModels.Support;
using Elnobex.Mobile.Payment.Resources;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    public class WorldpayCardPaymentViewModel : ViewModelBase, IWorldpayCardPaymentViewModel
    {
        private bool _isLoading;
        private bool _showRetryButton;
        private bool _isValidationInProgress;
        private bool _isPaymentUrlAvailable;
        private string _paymentUrl;
        private bool _error;
        private string _errorMessage;
        private readonly IPaymentFlow _paymentFlow;
        private readonly ICardPaymentService _cardPaymentService;
        private readonly IWorldpayUrlHelper _worldpayUrlHelper;
        private readonly ILogger _logger;
        private readonly IWorldpayCardPaymentInitialization _worldpayCardPaymentInitialization;
        private readonly IWorldpayCardPaymentResultUrlValidation _worldpayCardPaymentResultUrlValidation;
        /// <summary>
        /// Forwarded to every new payment request that this instance starts, including requests
        /// started by a retry.
        /// </summary>
        private readonly int? _previousCardPaymentTokenIdToUse;

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public bool ShowRetryButton
        {
            get => _showRetryButton;
            set => SetProperty(ref _showRetryButton, value);
        }

        public bool IsValidationInProgress
        {
            get => _isValidationInProgress;
            set => SetProperty(ref _isValidationInProgress, value);
        }

        public bool IsPaymentUrlAvailable
        {
            get => _isPaymentUrlAvailable;
            set => SetProperty(ref _isPaymentUrlAvailable, value);
        }

        public string PaymentUrl
        {
            get => _paymentUrl;
            // A null value is stored as "about: blank", so readers of PaymentUrl never see null.
            set => SetProperty(ref _paymentUrl, value ?? "about: blank");
        }

        public bool Error
        {
            get => _error;
            set => SetProperty(ref _error, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public ICommand RetryCommand { get; }

        public WorldpayCardPaymentViewModel(IPaymentFlow paymentFlow,
            ICardPaymentService cardPaymentService,
            IWorldpayUrlHelper worldpayUrlHelper,
            ILogger logger,
            IWorldpayCardPaymentInitialization worldpayCardPaymentInitialization,
            IWorldpayCardPaymentResultUrlValidation worldpayCardPaymentResultUrlValidation,
            int? previousCardPaymentTokenIdToUse)
        {
            _paymentFlow = paymentFlow;
            _cardPaymentService = cardPaymentService;
            _worldpayUrlHelper = worldpayUrlHelper;
            _logger = logger;
            _worldpayCardPaymentInitialization = worldpayCardPaymentInitialization;
            _worldpayCardPaymentResultUrlValidation = worldpayCardPaymentResultUrlValidation;
            _previousCardPaymentTokenIdToUse = previousCardPaymentTokenIdToUse;
            RetryCommand = new Command(async () => { await OnRetry(); });
        }

        public Task Initialize()
        {
            return OnRetry();
        }

        public Task OnRetry()
        {
            // A saved result URL takes priority, so a payment that already reached a result is
            // revalidated rather than a new payment being created.
            if (!string.IsNullOrWhiteSpace(_paymentFlow.AppState.WorldpayResultUrlToValidate))
            {
                return _worldpayCardPaymentResultUrlValidation.ValidateCardPaymentAsync(this,
                    _logger,
                    _cardPaymentService,
                    _paymentFlow,
                    _paymentFlow.AppState.WorldpayResultUrlToValidate);
            }
            else
            {
                return _worldpayCardPaymentInitialization.CreateCardPaymentRequestAsync(this,
                    _logger,
                    _cardPaymentService,
                    _paymentFlow,
                    _worldpayUrlHelper,
                    _previousCardPaymentTokenIdToUse);
            }
        }

        /// <summary>
        /// Returns true to cancel navigation for any recognised result URL. NotResult URLs, such as
        /// the payment pages themselves, are allowed to load.
        /// </summary>
        public bool ShouldAbortWebViewNavigating(string url)
        {
            var shouldAbort = false;
            var resultType = _worldpayUrlHelper.GetWorldpayResultUrlType(url);
            switch (resultType)
            {
                case WorldpayResultUrlType.NotResult:
                    break;
                case WorldpayResultUrlType.Success:
                case WorldpayResultUrlType.Pending:
                    shouldAbort = true;
                    _logger.LogMessage(LogLevel.Info, $"Worldpay card payment result: {resultType}");
                    // The URL is saved before validation starts so that, if validation returns
                    // null, OnRetry revalidates this same URL.
                    _paymentFlow.AppState.WorldpayResultUrlToValidate = url;
                    _paymentFlow.SavePaymentModel();
                    // Started without awaiting, so this callback returns its answer immediately
                    // while validation updates the view model.
                    _worldpayCardPaymentResultUrlValidation.ValidateCardPaymentAsync(this,
                        _logger,
                        _cardPaymentService,
                        _paymentFlow,
                        url);
                    break;
                case WorldpayResultUrlType.Cancelled:
                case WorldpayResultUrlType.Error:
                case WorldpayResultUrlType.Failed:
                    shouldAbort = true;
                    _logger.LogMessage(LogLevel.Info, $"Worldpay card payment result: {resultType}");
                    Error = true;
                    ErrorMessage = GetErrorMessageForWorldpayResultType(resultType);
                    ShowRetryButton = true;
                    IsPaymentUrlAvailable = false;
                    PaymentUrl = null;
                    // The retryable error is shown before the flow's card-payment state is reset.
                    _paymentFlow.ResetCardPaymentAppState();
                    break;
            }
            return shouldAbort;
        }

        /// <summary>
        /// Returns null for any type other than Cancelled, Error and Failed; it is called only from
        /// those three cases.
        /// </summary>
        private string GetErrorMessageForWorldpayResultType(WorldpayResultUrlType resultType)
        {
            string errorMessage = null;
            switch (resultType)
            {
                case WorldpayResultUrlType.Cancelled:
                    errorMessage = Strings.CardPaymentCancelledError;
                    break;
                case WorldpayResultUrlType.Error:
                    errorMessage = Strings.CardPaymentWorldpayServerError;
                    break;
                case WorldpayResultUrlType.Failed:
                    errorMessage = Strings.CardPaymentRefusedError;
                    break;
            }
            return errorMessage;
        }

        public void WebViewNavigated(string url, WebNavigationResult webNavigationResult)
        {
            // Success only ends the loading indicator. Failure, timeout and cancel hide the web
            // view and offer a retry, and any other result changes nothing.
            switch (webNavigationResult)
            {
                case WebNavigationResult.Success:
                    IsLoading = false;
                    break;
                case WebNavigationResult.Failure:
                case WebNavigationResult.Timeout:
                case WebNavigationResult.Cancel:
                    _logger.LogMessage(LogLevel.Error, $"Worldpay card payment webview failed to load {webNavigationResult} {url}");
                    IsLoading = false;
                    Error = true;
                    ErrorMessage = Strings.WebViewLoadError;
                    ShowRetryButton = true;
                    IsPaymentUrlAvailable = false;
                    PaymentUrl = null;
                    break;
            }
        }

        /// <summary>
        /// Handled the same way as a failed page load: the web view is hidden and a retryable load
        /// error is shown.
        /// </summary>
        public void SslError(string url, string primaryError)
        {
            _logger.LogMessage(LogLevel.Error, "Webview received an SSL Error " + primaryError + " for the following url: " + url);
            IsLoading = false;
            Error = true;
            ErrorMessage = Strings.WebViewLoadError;
            ShowRetryButton = true;
            IsPaymentUrlAvailable = false;
            PaymentUrl = null;
        }
    }
}
