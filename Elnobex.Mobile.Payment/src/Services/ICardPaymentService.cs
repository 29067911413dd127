/*
 * Card payments go through two asynchronous calls that both take the TMC API configuration. The
 * first creates a payment request for a route, journey and drop, with a currency and an amount.
 * The second validates a success URL.
 */
using Elnobex.Mobile.Payment.Model;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.Services
{
    /// <summary>
    /// Service layer for managing card payments via worldpay.
    /// </summary>
    public interface ICardPaymentService
    {
        /// <summary>
        /// A null previousCardPaymentTokenIdToUse passes no earlier card token id.
        /// </summary>
        Task<CreateCardPaymentResponse> CreateCardPaymentRequestAsync(
            TmcApiConfig tmcApiConfig,
            string routeId,
            string journeyId,
            string journeyDropId, 
            string currencyCode,
            decimal amountToPay,
            int? previousCardPaymentTokenIdToUse);

        Task<ValidateCardPaymentSuccessUrlResponse> ValidateCardPaymentSuccessUrlAsync(TmcApiConfig tmcApiConfig, string successUrl);
    }
}
