/*
 * Starts a Worldpay card payment request for a view model. The logger, card service, payment flow,
 * URL helper and an optional earlier card token id are all passed in per call.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Services;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.ViewModels.Support
{
    public interface IWorldpayCardPaymentInitialization
    {
        Task CreateCardPaymentRequestAsync(
            IWorldpayCardPaymentViewModel viewModel, 
            ILogger logger,
            ICardPaymentService cardPaymentService,
            IPaymentFlow paymentFlow,
            IWorldpayUrlHelper worldpayUrlHelper,
            int? previousCardPaymentTokenIdToUse);
    }
}
