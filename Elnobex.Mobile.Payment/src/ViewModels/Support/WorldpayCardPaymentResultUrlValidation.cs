/*
 * Confirms a card payment by having the server check the result URL that the web view reached,
 * then finishes or fails the flow. A valid result moves the reference ID and amount into the
 * payment model, clears card state, saves and shows the complete page. An invalid result shows an
 * error without a retry button and resets card state. A null response, which means any service
 * failure, shows a retryable error and leaves WorldpayResultUrlToValidate set, so a retry
 * revalidates the same URL.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Exceptions;
using Elnobex.Mobile.Payment.Model;
using Elnobex.Mobile.Payment.Services;
using Elnobex.Mobile.Payment.Resources;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.ViewModels.Support
{
    public class WorldpayCardPaymentResultUrlValidation : IWorldpayCardPaymentResultUrlValidation
    {
        public async Task ValidateCardPaymentAsync(IWorldpayCardPaymentViewModel viewModel,
            ILogger logger,
            ICardPaymentService cardPaymentService,
            IPaymentFlow paymentFlow,
            string url)
        {
            viewModel.Error = false;
            viewModel.IsLoading = true;
            // Hides the web view while validating; the view model stores a null PaymentUrl as
            // "about: blank".
            viewModel.IsPaymentUrlAvailable = false;
            viewModel.PaymentUrl = null;
            viewModel.IsValidationInProgress = true;
            viewModel.ShowRetryButton = false;
            logger.LogMessage(LogLevel.Info, $"Validating worldpay result url: {url}");
            
            var tmcApiConfig = new TmcApiConfig
            {
                TmcBaseUrl = paymentFlow.PaymentModel.TmcUrl, 
                AuthToken = paymentFlow.PaymentModel.TmcAuthToken
            };
            
            ValidateCardPaymentSuccessUrlResponse response = await cardPaymentService.ValidateCardPaymentSuccessUrlAsync(tmcApiConfig, url);
            viewModel.IsLoading = false;
            viewModel.IsValidationInProgress = false;

            if (response != null)
            {
                if (response.IsValid)
                {
                    logger.LogMessage(LogLevel.Info, "Worldpay result url was successfully validated, payment complete");
                    logger.LogMessage(LogLevel.Info, "Setting TransactionId: " + paymentFlow.AppState.CardPaymentReferenceId);
                    // Order matters: the reference ID and amount are copied into the payment model
                    // before the app-state fields holding them are cleared below.
                    paymentFlow.PaymentModel.TransactionId = paymentFlow.AppState.CardPaymentReferenceId;
                    paymentFlow.PaymentModel.CardPaid = paymentFlow.AppState.CardPaymentAmount;
                    paymentFlow.AppState.CardPaymentAmount = 0;
                    paymentFlow.AppState.WorldpayPaymentUrl = null;
                    paymentFlow.AppState.CardPaymentReferenceId = null;
                    paymentFlow.AppState.WorldpayResultUrlToValidate = null;
                    paymentFlow.SavePaymentModel();
                    await paymentFlow.DisplayCompletePageAsync();
                }
                else
                {
                    logger.LogMessage(LogLevel.Error, "Worldpay result url was invalid!");
                    viewModel.Error = true;
                    // The message is formatted with the reference ID before
                    // ResetCardPaymentAppState runs.
                    viewModel.ErrorMessage = string.Format(Strings.WorldpayValidationFailed, paymentFlow.AppState.CardPaymentReferenceId);

                    paymentFlow.ResetCardPaymentAppState();
                }
            }
            else
            {
                // ShowRetryButton is set only on this path, and the retry goes back through
                // OnRetry, which still finds the saved result URL.
                logger.LogMessage(LogLevel.Error, "Failed to validate worldpay result url");
                viewModel.Error = true;
                viewModel.ShowRetryButton = true;
                viewModel.ErrorMessage = Strings.WorldpayValidationError;
            }
        }
    }
}
