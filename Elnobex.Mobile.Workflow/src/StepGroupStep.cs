/*
 * A step that contains child steps and completes itself with its Default result once every child
 * is Complete. AddStep checks each child, subscribes to its Completed event and gives it this
 * group's workflow. Each child completion either finishes the group or calls OnChildStepCompleted,
 * so a subclass can start the next child. RehookEvents subscribes to every step already in Steps,
 * for steps placed there without AddStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow.StepResults;

namespace Elnobex.Mobile.Workflow
{
    public abstract class StepGroupStep : Step
    {
        protected StepGroupStep()
        {
            Steps = new List<Step>();
        }

        public List<Step> Steps { get; set; }

        public void AddStep(Step step)
        {
            Logger.LogMessage(LogLevel.Info, $"AddStep(Step step) - step = {step}");

            ValidateAddStep(step);

            step.Completed += Step_Completed;
            step.Workflow = Workflow;

            Steps.Add(step);
        }

        private void ValidateAddStep(Step step)
        {
            // Workflow must be set first because it is copied onto each child.
            if (Workflow == null)
            {
                throw new InvalidOperationException("Workflow must be set before adding steps.");
            }
            // A child needs exactly one result, and it must be the plain StepResult type; a
            // subclass such as EvaluatedStepResult or ChangeStepStepResult is rejected.
            if (step.Results.Count != 1)
            {
                throw new InvalidOperationException("Step must only have one result.");
            }
            if (step.Results.First().Value.GetType() != typeof(StepResult))
            {
                throw new InvalidOperationException("Step result must be base StepResult.");
            }
        }

        /// <summary>
        /// Each call adds one more subscription per step, so two calls would run Step_Completed
        /// twice for each completion.
        /// </summary>
        internal void RehookEvents()
        {
            foreach (Step step in Steps)
            {
                step.Completed += Step_Completed;
            }
        }

        private async void Step_Completed(object sender, EventArgs e)
        {
            Logger.LogMessage(LogLevel.Info, $"Step_Completed()");

            if (Steps.All(x => x.Status == StepStatus.Complete))
            {
                await CompleteStep();
            }
            else
            {
                OnChildStepCompleted();
            }
        }

        protected abstract void OnChildStepCompleted();
    }
}
