using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// The order step shown while the driver is with the customer; its content and buttons come
    /// from the step's page definition.
    /// </summary>
    public class AtCustomerViewModel : StepViewModelBase
    {
        public AtCustomerViewModel(Step step, ViewModelParameter parms) : base(step, parms)
        {
            Title = step.Title;
        }
    }
}
