/*
 * Validates a Worldpay result URL for a view model. The logger, card service and payment flow are
 * passed in with each call.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Services;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.ViewModels.Support
{
    public interface IWorldpayCardPaymentResultUrlValidation
    {
        Task ValidateCardPaymentAsync(
            IWorldpayCardPaymentViewModel viewModel, 
            ILogger logger, 
            ICardPaymentService cardPaymentService, 
            IPaymentFlow paymentFlow, 
            string url);
    }
}
