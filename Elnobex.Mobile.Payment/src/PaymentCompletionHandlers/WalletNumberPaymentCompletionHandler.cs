/*
 * Shows the wallet-recording page as a modal; its result decides whether the chain continues to
 * the next handler or returns to the previous one.
 */
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.PaymentFlows;

namespace Elnobex.Mobile.Payment.PaymentCompletionHandlers
{
    public class WalletNumberPaymentCompletionHandler : AbstractPaymentCompletionHandler
    {
        public WalletNumberPaymentCompletionHandler(IPaymentFlow paymentFlow)
            : base(paymentFlow)
        {
        }

        public override async Task CompletePaymentAsync()
        {
            _shouldContinue = await PaymentFlow.DisplayRecordWalletPageAsModalAsync().ConfigureAwait(false);
            // Awaited only after the modal returns, so the base method sees the value just stored.
            await base.CompletePaymentAsync().ConfigureAwait(false);
        }

        public override string GetNextCompletionHandlerName()
        {
            return
                $"{nameof(WalletNumberPaymentCompletionHandler)}, {base.GetNextCompletionHandlerName()}";
        }
    }
}
