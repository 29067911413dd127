using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
    /// <summary>
    /// View model of the EmptyPage, whose content comes wholly from the step's page definition.
    /// </summary>
    public class EmptyPageViewModel : StepViewModelBase
    {
        public EmptyPageViewModel(Step step, ViewModelParameter parms)
            : base(step, parms)
        {
        }
    }
}
