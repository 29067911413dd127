/*
 * Runs child steps one at a time in list order. On start, and after each child completes, it makes
 * the first Pending child active and starts it.
 */
using System.Linq;

namespace Elnobex.Mobile.Workflow
{
    public class SequentialStepGroupStep : StepGroupStep
    {
        protected override void OnChildStepCompleted()
        {
            StartNextChildStep();
        }

        public override void Start()
        {
            base.Start();

            StartNextChildStep();
        }

        private void StartNextChildStep()
        {
            var stepToStart = Steps.FirstOrDefault(x => x.Status == StepStatus.Pending);

            if (stepToStart != null)
            {
                Workflow.SetActiveStep(stepToStart);
                stepToStart.Start();
            }
            else
            {
                // Also reached when Steps is empty, so an empty group completes on Start with its
                // Default result.
                CompleteStep(DefaultResult);
            }
        }
    }
}
