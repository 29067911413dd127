using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Workflow.StepResults
{
    /// <summary>
    /// The default result: after its triggers succeed, the flow moves on to the step after the one
    /// that took this result, and completes after the last step. A step inside a group is moved on
    /// by its group instead.
    /// </summary>
    public class StepResult
    {
        public StepResult()
        {
            EventTriggers = new List<EventTrigger>();
        }

        public List<EventTrigger> EventTriggers { get; set; }

        /// <summary>
        /// Runs the triggers in order and stops at the first that fails. Fire-and-forget triggers
        /// are started without waiting and never fail the result.
        /// </summary>
        public virtual async Task<bool> ExecuteTriggers(IWorkflow workflow)
        {
            foreach (var trigger in EventTriggers)
            {
                if (trigger.FireAndForget)
                {
                    _ = workflow.ExecuteTrigger(trigger);
                    continue;
                }

                if (!await workflow.ExecuteTrigger(trigger))
                {
                    return false;
                }
            }

            return true;
        }

        public virtual void ExecuteResult(IWorkflow workflow)
        {
            var index = workflow.Steps.FindIndex(x => x.Result == this && x.Status == Step.StepStatus.Complete);
            if (index < 0)
            {
                return;
            }

            if (index + 1 >= workflow.Steps.Count)
            {
                workflow.CompleteFlow();
                return;
            }

            var nextStep = workflow.Steps[index + 1];
            workflow.SetActiveStep(nextStep);
            nextStep.Start();
        }
    }
}
