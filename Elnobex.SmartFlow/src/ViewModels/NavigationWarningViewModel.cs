/*
 * Backs a workflow step that shows a warning and lets the user carry on by completing that step.
 */
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class NavigationWarningViewModel : StepViewModelBase
    {

        public NavigationWarningViewModel(Step step, ViewModelParameter parms) : base(step, parms)
        {
            // Continuing always finishes the step supplied to the base constructor.
            ContinueCommand = new Command(async () => await Step.CompleteStep());
        }

        public ICommand ContinueCommand { get; }
    }
}
