/*
 * Base view model for a step's page. It binds commands that complete the step with the Default
 * result or a named one, plus a back command, and shares the step's title, data source and scroll
 * position with the page. Completing first calls the overridable SaveStepData, then
 * Step.CompleteStep with the key. Back runs only when the step has a BackResult. Going back on a
 * cancel-flow result asks for confirmation unless the view model or the result turns that off;
 * declining jumps back to this step.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Utils;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow.StepResults;
using Xamarin.Forms;

namespace Elnobex.Mobile.Workflow
{
    public abstract class StepViewModelBase : ViewModelBase
    {
        public ICommand CompleteStepCommand { private set; get; }

        public ICommand CompleteStepWithResultCommand { private set; get; }

        public ICommand BackCommand { get; private set; }

        public object DataSource { get; set; }

        public bool RestoreVerticalScrollPositionOnAppearing => Step.RestoreVerticalScrollPositionOnAppearing;

        public int VerticalScrollPosition
        {
            // Stored on the Step rather than here, so any view model for the same step reads and
            // writes the same value.
            get => Step.VerticalScrollPosition;
            set => Step.VerticalScrollPosition = value;
        }

        protected StepViewModelBase(Step step, ViewModelParameter parms)
            : base(parms)
        {
            Step = step;

            // Title comes from the property path on DataSource only when both are set; otherwise
            // it uses step.Title, which falls back to Id.
            if (!string.IsNullOrEmpty(step.TitleSourceProperty) && step.DataSource != null)
            {
                Title = PropertyUtils.GetStringPropertyFromPropertyPath(step.DataSource, step.TitleSourceProperty);
            }
            else
            {
                Title = step.Title;
            }

            CompleteStepCommand = new Command(async () => await CompleteStep());
            CompleteStepWithResultCommand = new Command<string>(async s => await CompleteStep(s));

            BackCommand = new Command(async () => await ExecuteBackCommand(), () => step.IsBackAllowed);

            DataSource = Step.DataSource;
        }

        protected Step Step { get; set; }

        protected bool CancelWorkflowWithoutConfirmation { get; set; }

        protected virtual async Task CompleteStep()
        {
            await CompleteStep(Step.DefaultResult);
        }

        public virtual async Task CompleteStep(string resultKey)
        {
            IsBusy = true;

            Logger.LogMessage(LogLevel.Info, "CompleteNamedStep(" + resultKey + ")");

            // Runs while the step is still Active, so data saved here is in place before the
            // result's triggers and result run.
            SaveStepData();

            await Step.CompleteStep(resultKey);

            IsBusy = false;
        }

        protected virtual void SaveStepData()
        {
            Logger.LogMessage(LogLevel.Info, $"{nameof(SaveStepData)}()");
        }

        public override bool OnBackButtonPressed()
        {
            Logger.LogMessage(LogLevel.Info, $"{nameof(OnBackButtonPressed)}()");

            // Returns true to mark the press as handled whenever the step has a BackResult;
            // otherwise the base handling applies.
            if (BackCommand.CanExecute(null))
            {
                BackCommand.Execute(null);
                return true;
            }

            return base.OnBackButtonPressed();
        }

        private async Task ExecuteBackCommand()
        {
            var cancelDeclined = false;

            if (Step.BackResult is CancelFlowStepResult cancelFlowResult)
            {
                // Confirmation is skipped if either the view model or the result disables it; a
                // blank custom text falls back to Strings.CancelWorkflow.
                if (!CancelWorkflowWithoutConfirmation && !cancelFlowResult.CancelWorkflowWithoutConfirmation)
                {
                    var cancelWorkflowText = string.IsNullOrWhiteSpace(cancelFlowResult.CancelWorkflowText) ? Strings.CancelWorkflow : cancelFlowResult.CancelWorkflowText;

                    cancelDeclined = !await AlertService.DisplayAreYouSureAlert(cancelWorkflowText);
                }
            }

            if (!cancelDeclined)
            {
                await Step.GoBack();
            }
            else
            {
                // When cancelling is declined, the workflow is pointed back at this same step
                // instead of going back.
                Step.Workflow.JumpToStep(Step.Id);
            }
        }
    }
}
