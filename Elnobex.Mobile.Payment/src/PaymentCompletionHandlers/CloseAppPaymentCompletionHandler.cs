/*
 * Ends the chain by handing the payment flow's CompleteFlow to Task.Run, without consulting any
 * next or previous handler.
 */
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.PaymentFlows;

namespace Elnobex.Mobile.Payment.PaymentCompletionHandlers
{
    public class CloseAppPaymentCompletionHandler : AbstractPaymentCompletionHandler
    {
        public CloseAppPaymentCompletionHandler(IPaymentFlow paymentFlow)
            : base(paymentFlow)
        {
        }

        public override Task CompletePaymentAsync()
        {
            return Task.Run(PaymentFlow.CompleteFlow);
        }

        /// <summary>
        /// As the last handler in a chain this yields "CloseAppPaymentCompletionHandler, ", since
        /// the base adds an empty string.
        /// </summary>
        public override string GetNextCompletionHandlerName()
        {
            return
                $"{nameof(CloseAppPaymentCompletionHandler)}, {base.GetNextCompletionHandlerName()}";
        }
    }
}
