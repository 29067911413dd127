/*
 * Backs the completed-payment page. Each press of confirm builds a new completion handler from the
 * factory with the flow and logger, then awaits that handler's CompletePaymentAsync.
 */
using System.Windows.Input;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Factories;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Confirming a completed transaction runs the completion steps, which end the flow.
    /// </summary>
    public class CompleteViewModel : ViewModelBase
    {
        private readonly IPaymentFlow _paymentFlow;
        private readonly ILogger _logger;

        public ICommand ConfirmCommand { get; }

        public CompleteViewModel(IPaymentFlow paymentFlow, ILogger logger)
        {
            _paymentFlow = paymentFlow;
            _logger = logger;
            ConfirmCommand = new Command(async () => await new PaymentCompletionHandlerFactory(_paymentFlow, _logger).Create().CompletePaymentAsync());
        }
    }
}
