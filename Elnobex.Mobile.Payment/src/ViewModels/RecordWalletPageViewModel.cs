/*
 * Backs the wallet page that the flow shows as a modal and waits on. A blank number does nothing
 * and leaves the page open. Otherwise the number is written as the reference of each cash or
 * cheque payment with a positive amount, the model is saved, Completed is set, and the modal is
 * closed through the flow.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Records the number of the wallet the cash or cheque goes into as the payment's reference.
    /// </summary>
    public class RecordWalletPageViewModel : ViewModelBase
    {
        private string _walletNumber;
        private readonly IPaymentFlow _paymentFlow;

        public string WalletNumber
        {
            get => _walletNumber;
            set => SetProperty(ref _walletNumber, value);
        }

        public ICommand CompleteRecordWalletCommand { get; }

        public RecordWalletPageViewModel(IPaymentFlow paymentFlow)
        {
            _paymentFlow = paymentFlow;
            CompleteRecordWalletCommand = new Command(CompleteRecordWallet);
        }

        private void CompleteRecordWallet()
        {
            if (string.IsNullOrWhiteSpace(WalletNumber))
            {
                return;
            }

            var paymentModel = _paymentFlow.PaymentModel;
            // A missing payment or a zero amount is skipped. When both cash and cheque are
            // positive, both get the same number.
            if (paymentModel.CashPayment?.Amount > 0)
            {
                paymentModel.CashPayment.PaymentReferenceNumber = WalletNumber;
            }
            if (paymentModel.ChequePayment?.Amount > 0)
            {
                paymentModel.ChequePayment.PaymentReferenceNumber = WalletNumber;
            }
            _paymentFlow.SavePaymentModel();
            // Completed is set before the modal is closed, so the result read when the page
            // disappears is true.
            Completed = true;
            _paymentFlow.CompleteCurrentPageWithResult();
        }
    }
}
