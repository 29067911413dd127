using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Gives the error page its single action, which ends the whole payment flow.
    /// </summary>
    public class ErrorPageViewModel : ViewModelBase
    {
        private readonly IPaymentFlow _paymentFlow;

        public ErrorPageViewModel(IPaymentFlow paymentFlow)
        {
            _paymentFlow = paymentFlow;
            CompleteFlowCommand = new Command(CompleteFlow);
        }

        public ICommand CompleteFlowCommand { get; }

        private void CompleteFlow()
        {
            _paymentFlow.CompleteFlow();
        }
    }
}
