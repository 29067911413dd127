/*
 * Completion handlers link to next and previous neighbours. Each setter returns an
 * IPaymentCompletionHandler, so calls can be chained.
 */
using System.Threading.Tasks;

namespace Elnobex.Mobile.Payment.PaymentCompletionHandlers
{
    public interface IPaymentCompletionHandler
    {
        IPaymentCompletionHandler SetNextHandler(IPaymentCompletionHandler nextPaymentCompletionHandler);

        IPaymentCompletionHandler SetPreviousHandler(IPaymentCompletionHandler previousPaymentCompletionHandler);

        Task CompletePaymentAsync();

        string GetNextCompletionHandlerName();
    }
}
