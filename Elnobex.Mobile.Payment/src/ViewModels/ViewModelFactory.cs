namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Creates view models through the container, so their services are injected; the payment flow
    /// and the named argument are passed by constructor parameter name.
    /// </summary>
    public class ViewModelFactory : IViewModelFactory
    {
        public T CreateViewModel<T>(string arg1Name, object arg1Value) where T : ViewModelBase
        {
            return IoC.ServiceLocator.Resolve<T>(arg1Name, arg1Value);
        }

        public T CreateViewModel<T>(IPaymentFlow paymentFlow) where T : ViewModelBase
        {
            return IoC.ServiceLocator.Resolve<T>(nameof(paymentFlow), paymentFlow);
        }

        public T CreateViewModel<T>(IPaymentFlow paymentFlow, string arg1Name, object arg1Value) where T : ViewModelBase
        {
            return IoC.ServiceLocator.Resolve<T>(nameof(paymentFlow), paymentFlow, arg1Name, arg1Value);
        }
    }
}
