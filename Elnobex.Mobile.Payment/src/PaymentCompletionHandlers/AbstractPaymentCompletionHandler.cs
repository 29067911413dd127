/*
 * Chains payment-completion steps in both directions. A subclass sets _shouldContinue from its own
 * step, then calls the base CompletePaymentAsync, which moves to the next handler if true or back
 * to the previous one if false; a missing link ends with a completed task.
 */
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.PaymentFlows;

namespace Elnobex.Mobile.Payment.PaymentCompletionHandlers
{
    public class AbstractPaymentCompletionHandler : IPaymentCompletionHandler
    {
        /// <summary>
        /// False by default, so a handler that never sets it sends control backward.
        /// </summary>
        protected bool _shouldContinue;
        public IPaymentFlow PaymentFlow { get; set; }
        private IPaymentCompletionHandler _nextPaymentCompletionHandler;
        private IPaymentCompletionHandler _previousPaymentCompletionHandler;

        public AbstractPaymentCompletionHandler(IPaymentFlow paymentFlow)
        {
            PaymentFlow = paymentFlow;
        }

        /// <summary>
        /// Returns its argument, so calls chain as a.SetNextHandler(b).SetNextHandler(c); back
        /// links are set separately.
        /// </summary>
        public IPaymentCompletionHandler SetNextHandler(IPaymentCompletionHandler nextPaymentCompletionHandler)
        {
            _nextPaymentCompletionHandler = nextPaymentCompletionHandler;
            return _nextPaymentCompletionHandler;
        }

        public IPaymentCompletionHandler SetPreviousHandler(IPaymentCompletionHandler previousPaymentCompletionHandler)
        {
            _previousPaymentCompletionHandler = previousPaymentCompletionHandler;
            return _previousPaymentCompletionHandler;
        }

        public virtual Task CompletePaymentAsync()
        {
            if (_shouldContinue)
                return _nextPaymentCompletionHandler?.CompletePaymentAsync() ?? Task.CompletedTask;

            return _previousPaymentCompletionHandler?.CompletePaymentAsync() ?? Task.CompletedTask;
        }

        public virtual string GetNextCompletionHandlerName()
        {
            return _nextPaymentCompletionHandler?.GetNextCompletionHandlerName() ?? "";
        }
    }
}
