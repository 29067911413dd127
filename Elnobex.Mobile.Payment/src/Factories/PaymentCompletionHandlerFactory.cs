/*
 * Builds the chain of handlers that runs when a payment completes, deciding which steps to include
 * from the shared PaymentModel on IPaymentFlow. Create first clears reference numbers and any
 * clause left over from an earlier attempt. It then adds an under/over payment step when the paid
 * total differs from the amount due, and a wallet number step when references are captured for
 * cash or cheque. A close-app step always comes last. Each handler is linked to its neighbours,
 * and the first one is returned as the entry point.
 */
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.PaymentCompletionHandlers;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Payment.Factories
{
    public class PaymentCompletionHandlerFactory : IFactory<IPaymentCompletionHandler>
    {
        private readonly IPaymentFlow _paymentFlow;
        private readonly ILogger _logger;

        public PaymentCompletionHandlerFactory(IPaymentFlow paymentFlow, ILogger logger)
        {
            _paymentFlow = paymentFlow;
            _logger = logger;
        }

        public IPaymentCompletionHandler Create()
        {
            // Clearing first means a repeated completion starts without the reference numbers or
            // clause recorded by an earlier run.
            ResetCompletionData();

            var completionHandlerChain = new List<IPaymentCompletionHandler>();

            if (IsUnderOverPayment())
            {
                completionHandlerChain.Add(new UnderOverPaymentCompletionHandler(_paymentFlow));
            }

            if (ShouldGetWalletNumber())
            {
                completionHandlerChain.Add(new WalletNumberPaymentCompletionHandler(_paymentFlow));
            }

            completionHandlerChain.Add(new CloseAppPaymentCompletionHandler(_paymentFlow));

            // ElementAtOrDefault returns null past either end, so with three handlers, index 0 is
            // linked to null and index 1, and index 2 is linked to index 1 and null.
            for (var i = 0; i < completionHandlerChain.Count; i++)
            {
                var previousHandler = completionHandlerChain.ElementAtOrDefault(i - 1);
                var nextHandler = completionHandlerChain.ElementAtOrDefault(i + 1);

                var handler = completionHandlerChain.ElementAtOrDefault(i);
                handler.SetPreviousHandler(previousHandler);
                handler.SetNextHandler(nextHandler);
            }

            _logger.LogMessage(LogLevel.Debug, $"Payment Completion Handler created. Following process: [{completionHandlerChain.ElementAt(0).GetNextCompletionHandlerName()}]");

            // The list always holds the close-app handler, so ElementAt(0) here and in the log
            // line above cannot throw.
            return completionHandlerChain.ElementAt(0); // Start of the chain
        }

        private void ResetCompletionData()
        {
            if (_paymentFlow.PaymentModel.CashPayment != null)
            {
                _paymentFlow.PaymentModel.CashPayment.PaymentReferenceNumber = null;
            }
            if (_paymentFlow.PaymentModel.ChequePayment != null)
            {
                _paymentFlow.PaymentModel.ChequePayment.PaymentReferenceNumber = null;
            }
            if (_paymentFlow.PaymentModel.PaymentClause != null)
            {
                _paymentFlow.PaymentModel.PaymentClause = null;
            }
        }

        private bool ShouldGetWalletNumber()
        {
            if (_paymentFlow.PaymentModel.CapturePaymentReference)
            {
                // A null payment gives a null lifted comparison, which counts as false, so only a
                // positive cash or cheque amount qualifies.
                return
                    (_paymentFlow.PaymentModel.CashPayment?.Amount > 0) ||
                    (_paymentFlow.PaymentModel.ChequePayment?.Amount > 0);
            }

            return false;
        }

        private bool IsUnderOverPayment()
        {
            // Any nonzero difference counts in either direction: due 50 and paid 45 gives 5, and
            // due 50 and paid 55 gives -5.
            return _paymentFlow.PaymentModel.ClausePaymentDiscrepancies && 
                string.IsNullOrWhiteSpace(_paymentFlow.PaymentModel.CannotPayClauseCode) && 
                _paymentFlow.PaymentModel.TotalDue - _paymentFlow.PaymentModel.TotalPaid != 0;
        }
    }
}
