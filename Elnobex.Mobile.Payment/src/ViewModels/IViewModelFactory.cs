/*
 * Builds view models derived from ViewModelBase, optionally from a payment flow and one named
 * argument value.
 */
namespace Elnobex.Mobile.Payment.ViewModels
{
    public interface IViewModelFactory
    {
        T CreateViewModel<T>(string arg1Name, object arg1Value) where T : ViewModelBase;
        T CreateViewModel<T>(IPaymentFlow paymentFlow) where T : ViewModelBase;
        T CreateViewModel<T>(IPaymentFlow paymentFlow, string arg1Name, object arg1Value) where T : ViewModelBase;
    }
}
