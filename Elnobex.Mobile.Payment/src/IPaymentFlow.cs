/*
 * Contract for the payment flow, which exposes the shared AppState and PaymentModel, starts or
 * resumes a flow by data id, and shows each payment page. It can also save the model, reset card
 * state and complete the flow. The two modal methods return a bool result when the page finishes.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.Model;

namespace Elnobex.Mobile.Payment
{
    public interface IPaymentFlow
    {
        AppState AppState { get; }
        PaymentModel PaymentModel { get; }

        Task StartOrResumePaymentFlowAsync(string dataId, Action onComplete);

        Task DisplayCashPaymentPageAsync();
        Task DisplayCardSelectionPageAsync();
        Task DisplayCardPaymentPageAsync(int? previousCardPaymentTokenIdToUse = null);
        Task DisplayChequePaymentPageAsync();
        Task DisplayCannotPayPageAsync();
        Task DisplayCompletePageAsync();
        Task<bool> DisplayUnderOverPaymentAsModalAsync();
        Task<bool> DisplayRecordWalletPageAsModalAsync();
        Task DisplayErrorPageAsync(Action onComplete);
        Task DisplayDataProcessingAgreementPage();
        void CompleteFlow();
        void SavePaymentModel();
        void ResetCardPaymentAppState();
        void CompleteCurrentPageWithResult();
    }
}
