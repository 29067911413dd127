/*
 * Error page view model whose single command calls CompleteFlow on the printing flow, which runs
 * the callback stored by the flow's caller.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing.ViewModels
{
    public class ErrorPageViewModel : ViewModelBase
    {
        private readonly IPrintingFlow _printingFlow;

        public ErrorPageViewModel(IPrintingFlow printingFlow)
        {
            _printingFlow = printingFlow;
            CompleteFlowCommand = new Command(CompleteFlow);
        }

        public ICommand CompleteFlowCommand { get; }

        private void CompleteFlow()
        {
            _printingFlow.CompleteFlow();
        }
    }
}
