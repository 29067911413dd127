/*
 * Runs a nested workflow as a single step of a parent workflow and passes the child's progress up
 * to the parent. Start starts the child. If the child is already Complete afterwards, this step
 * completes at once. Otherwise this step listens to the child's StatusChanged and makes the parent
 * show the child's current step. That handler maps Active to SetActiveStep and Cancelled to
 * GoBack, or to the Default result when no BackResult exists; any other status completes this
 * step.
 */
namespace Elnobex.Mobile.Workflow
{
    public class ChildFlowStep : Step
    {
        private Workflow _childWorkflow;

        public ChildFlowStep()
        {
            // With this set, the base ExecuteTriggers runs result triggers through Task.Run and
            // blocks on its Result instead of awaiting them.
            RunTriggersSynchronously = true;
            RemoveChildFlowStepWhenChildFlowComplete = false;

            // The handler unsubscribes itself on its first call, so removal from the parent's
            // Steps is attempted at most once through this path.
            Completed += ChildFlowStep_Completed;
        }

        public bool RemoveChildFlowStepWhenChildFlowComplete { get; set; }

        public Workflow ChildWorkflow
        {
            get => _childWorkflow;
            set
            {
                // Status is read from the new value without a null check, so assigning null throws
                // NullReferenceException; AttachChildWorkflow is the path that tolerates a missing
                // child.
                _childWorkflow = value;

                //if the workflow is anything other than active then the StatusChanged wont call the Active step.
                if (_childWorkflow.Status != Elnobex.Mobile.Workflow.Workflow.WorkflowStatus.Active)
                {
                    _childWorkflow.StatusChanged += ChildWorkflow_StatusChanged;
                }
            }
        }

        /// <summary>
        /// Links the child flow read from JSON and hears it again: a flow restored while it runs
        /// was not heard when it was set.
        /// </summary>
        internal void AttachChildWorkflow()
        {
            if (ChildWorkflow == null)
            {
                return;
            }

            ChildWorkflow.AttachSteps();
            // Removing and then adding leaves exactly one subscription however often this runs,
            // because removing a handler that is not attached does nothing.
            ChildWorkflow.StatusChanged -= ChildWorkflow_StatusChanged;
            ChildWorkflow.StatusChanged += ChildWorkflow_StatusChanged;
        }

        private void ChildFlowStep_Completed(object sender, System.EventArgs e)
        {
            Completed -= ChildFlowStep_Completed;

            if (RemoveChildFlowStepWhenChildFlowComplete)
            {
                Workflow.Steps.Remove(this);
            }
        }

        public override async void Start()
        {
            base.Start();

            // Detached before StartFlow, so a StatusChanged raised while the child starts does not
            // reach the handler; the outcome is checked directly below instead.
            ChildWorkflow.StatusChanged -= ChildWorkflow_StatusChanged;
            ChildWorkflow.StartFlow();

            // A child that finishes during StartFlow completes this step with the Default result,
            // which must exist in Results or CompleteStep throws.
            if (ChildWorkflow.Status == Elnobex.Mobile.Workflow.Workflow.WorkflowStatus.Complete)
            {
                await CompleteStep();
            }
            else
            {
                ChildWorkflow.StatusChanged -= ChildWorkflow_StatusChanged;
                ChildWorkflow.StatusChanged += ChildWorkflow_StatusChanged;
                Workflow.SetActiveStep(ChildWorkflow.CurrentStep);
            }
        }

        private async void ChildWorkflow_StatusChanged(object sender, System.EventArgs e)
        {
            if (ChildWorkflow.Status == Elnobex.Mobile.Workflow.Workflow.WorkflowStatus.Active)
            {
                Workflow.SetActiveStep(ChildWorkflow.CurrentStep);
            }
            else if (ChildWorkflow.Status == Elnobex.Mobile.Workflow.Workflow.WorkflowStatus.Cancelled)
            {
                if (RemoveChildFlowStepWhenChildFlowComplete)
                {
                    Workflow.Steps.Remove(this);
                }

                if (BackResult != null)
                {
                    await GoBack();
                }
                else
                {
                    Logger.LogMessage(Logging.LogLevel.Warning, $"BackResult missing for step {Id} or IsBackAllowed not true. Doing Default StepResult instead.");

                    await CompleteStep();
                }
            }
            else
            {
                // Covers Complete and any other non-Active, non-Cancelled status; the step
                // completes with the Default result.
                await CompleteStep();
            }
        }
    }
}
