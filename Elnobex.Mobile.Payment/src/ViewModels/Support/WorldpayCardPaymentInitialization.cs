/*
 * Starts a card payment. It clears view-model flags and stale card-payment state, asks the service
 * for a new payment session for the current balance, and then either exposes the returned payment
 * URL to the web view or shows a retryable error.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Exceptions;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Elnobex.Mobile.Payment.Services;
using Elnobex.Mobile.Payment.Resources;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.ViewModels.Support
{
    public class WorldpayCardPaymentInitialization : IWorldpayCardPaymentInitialization
    {
        public async Task CreateCardPaymentRequestAsync(IWorldpayCardPaymentViewModel viewModel,
            ILogger logger,
            ICardPaymentService cardPaymentService,
            IPaymentFlow paymentFlow,
            IWorldpayUrlHelper worldpayUrlHelper,
            int? previousCardPaymentTokenIdToUse)
        {
            viewModel.Error = false;
            viewModel.ShowRetryButton = false;
            viewModel.IsLoading = true;
            // The amount is captured here so that the exact amount sent is the one later recorded
            // as CardPaid when the result URL validates.
            paymentFlow.AppState.CardPaymentAmount = paymentFlow.PaymentModel.BalanceDue;
            paymentFlow.AppState.WorldpayPaymentUrl = null;
            paymentFlow.AppState.CardPaymentReferenceId = null;
            // Clearing WorldpayResultUrlToValidate and saving means a later retry starts a new
            // request instead of revalidating an old result, because the view model's OnRetry
            // branches on this value.
            paymentFlow.AppState.WorldpayResultUrlToValidate = null;
            paymentFlow.SavePaymentModel();

            var tmcApiConfig = new TmcApiConfig
            {
                TmcBaseUrl = paymentFlow.PaymentModel.TmcUrl, AuthToken = paymentFlow.PaymentModel.TmcAuthToken
            };

            CreateCardPaymentResponse response = await cardPaymentService.CreateCardPaymentRequestAsync(tmcApiConfig,
                paymentFlow.PaymentModel.RouteId,
                paymentFlow.PaymentModel.JourneyId,
                paymentFlow.PaymentModel.JourneyDropId,
                paymentFlow.PaymentModel.Currency,
                paymentFlow.AppState.CardPaymentAmount,
                previousCardPaymentTokenIdToUse);

            // A null response means the service already logged a failure. A response that lacks
            // either the reference or the URL is treated the same way.
            if (response != null
                && !string.IsNullOrWhiteSpace(response.PaymentReferenceId) 
                && !string.IsNullOrWhiteSpace(response.PaymentUrl))
            {
                logger.LogMessage(LogLevel.Info, $"Launching Worldpay webview, reference: {response.PaymentReferenceId} URL: {response.PaymentUrl}");
                paymentFlow.AppState.WorldpayPaymentUrl = worldpayUrlHelper.AppendPaymentUrlParams(response.PaymentUrl);
                paymentFlow.AppState.CardPaymentReferenceId = response.PaymentReferenceId;
                // State is saved before the view model is updated so that the stored URL and
                // reference match what the web view shows. IsLoading stays true here and is
                // cleared when the web view finishes loading.
                paymentFlow.SavePaymentModel();
                viewModel.IsPaymentUrlAvailable = true;
                viewModel.PaymentUrl = paymentFlow.AppState.WorldpayPaymentUrl;
            }
            else
            {
                logger.LogMessage(LogLevel.Error, "Failed to initialize Worldpay payment");
                viewModel.IsLoading = false;
                viewModel.Error = true;
                viewModel.ShowRetryButton = true;
                viewModel.ErrorMessage = Strings.CardPaymentInitializeError;
            }
        }
    }
}
