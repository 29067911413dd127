using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow.Metrics;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// Runs its steps in order, starting each one as the previous one's result moves the flow on.
    /// StatusChanged is raised, with WorkflowStatusEventArgs, whenever the active step changes and
    /// when the flow resumes, finishes or is cancelled.
    /// </summary>
    public class Workflow : IWorkflow
    {
        public enum WorkflowStatus
        {
            NotStarted,
            New = NotStarted,
            Active,
            InProgress = Active,
            Completed,
            Complete = Completed,
            Cancelled
        }

        public enum WorkflowAction
        {
            StartFlow,
            ResumeFlow,
            ChangeStep,
            FinishFlow,
            CancelFlow
        }

        public class WorkflowStatusEventArgs : EventArgs
        {
            public WorkflowStatusEventArgs(Workflow workflow, WorkflowAction workflowStatusEvent)
            {
                Workflow = workflow;
                WorkflowStatusEvent = workflowStatusEvent;
            }

            public Workflow Workflow { get; }

            public WorkflowAction WorkflowStatusEvent { get; }
        }

        public event EventHandler StatusChanged;

        private readonly EventHelper _eventHelper;

        public Workflow()
        {
            Logger = ServiceLocator.Resolve<ILogger>();
            _eventHelper = new EventHelper();

            Steps = new List<Step>();
            EventOverrides = new List<EventOverride>();
            Timings = new List<FlowTimingMetric>();
            Status = WorkflowStatus.NotStarted;
        }

        public string Name { get; set; }

        public string[] MenuTags { get; set; }

        public string[] ToolbarTags { get; set; }

        public List<Step> Steps { get; set; }

        [JsonProperty]
        public Step CurrentStep { get; private set; }

        [JsonProperty]
        public Step PreviousStep { get; set; }

        [JsonProperty]
        public List<EventOverride> EventOverrides { get; set; }

        public List<FlowTimingMetric> Timings { get; set; }

        public object DataSource { get; set; }

        [JsonProperty]
        public WorkflowStatus Status { get; private set; }

        protected ILogger Logger { get; }

        public virtual void StartFlow()
        {
            Logger.LogMessage(LogLevel.Info, $"StartFlow Name={Name}");

            OnStarting();

            Status = WorkflowStatus.Active;

            OnStarted();

            var firstStep = Steps.FirstOrDefault();
            if (firstStep == null)
            {
                CompleteFlow();
                return;
            }

            SetActiveStep(firstStep);
            firstStep.Start();
        }

        /// <summary>
        /// Carries on from the current step, e.g. after a jump or a restore, without starting it
        /// again. A flow with no current step is started from its first step.
        /// </summary>
        public virtual void ResumeFlow()
        {
            Logger.LogMessage(LogLevel.Info, $"ResumeFlow Name={Name} CurrentStep={CurrentStep?.Id}");

            if (CurrentStep == null)
            {
                StartFlow();
                return;
            }

            Status = WorkflowStatus.Active;
            RaiseStatusChanged(WorkflowAction.ResumeFlow);
        }

        /// <summary>
        /// Makes the step current without starting it; the step that was current becomes
        /// PreviousStep and, when complete, gets its timing recorded.
        /// </summary>
        public void SetActiveStep(Step step)
        {
            Logger.LogMessage(LogLevel.Info, $"SetActiveStep Name={Name} StepId={step?.Id}");

            if (step != CurrentStep)
            {
                RecordTiming(CurrentStep);
                PreviousStep = CurrentStep;
                CurrentStep = step;
            }

            RaiseStatusChanged(WorkflowAction.ChangeStep);
        }

        /// <summary>
        /// Goes back to the given step and starts it again; no step means nowhere to go back to.
        /// </summary>
        public void SetBackStep(Step step)
        {
            if (step == null)
            {
                return;
            }

            SetActiveStep(step);
            step.Start();
        }

        public void AddStep(Step step)
        {
            step.Workflow = this;
            Steps.Add(step);
        }

        public void CompleteFlow()
        {
            Logger.LogMessage(LogLevel.Info, $"CompleteFlow Name={Name}");

            RecordTiming(CurrentStep);
            Status = WorkflowStatus.Completed;
            PreviousStep = CurrentStep;
            CurrentStep = null;

            OnCompleted();

            RaiseStatusChanged(WorkflowAction.FinishFlow);
        }

        public void CancelFlow()
        {
            Logger.LogMessage(LogLevel.Info, $"CancelFlow Name={Name}");

            Status = WorkflowStatus.Cancelled;
            PreviousStep = CurrentStep;
            CurrentStep = null;

            OnCancelled();

            RaiseStatusChanged(WorkflowAction.CancelFlow);
        }

        public virtual void OnStarting()
        {
            ExecuteOverride(nameof(OnStarting));
        }

        public virtual void OnStarted()
        {
            ExecuteOverride(nameof(OnStarted));
        }

        public virtual void OnCompleted()
        {
            ExecuteOverride(nameof(OnCompleted));
        }

        public virtual void OnCancelled()
        {
            ExecuteOverride(nameof(OnCancelled));
        }

        public virtual void ExecuteOverride(string eventName)
        {
            _eventHelper.ExecuteOverride(this, EventOverrides, eventName);
        }

        public Task<bool> ExecuteEvaluation(Evaluation evaluation)
        {
            return _eventHelper.ExecuteEvaluation(this, evaluation);
        }

        public Task<bool> ExecuteTrigger(EventTrigger trigger)
        {
            return _eventHelper.ExecuteTrigger(this, trigger);
        }

        /// <summary>
        /// Looks at the flow's own steps first, then at the steps inside its groups.
        /// </summary>
        public Step FindStepById(string stepId)
        {
            return Steps.FirstOrDefault(x => x.Id == stepId)
                   ?? Steps.OfType<StepGroupStep>().SelectMany(x => x.Steps).FirstOrDefault(x => x.Id == stepId);
        }

        /// <summary>
        /// An unknown id throws, as an unknown result key does in Step.CompleteStep.
        /// </summary>
        public void JumpToStep(string stepId)
        {
            Logger.LogMessage(LogLevel.Info, $"JumpToStep Name={Name} StepId={stepId}");

            var step = FindStepById(stepId) ?? throw new InvalidOperationException("JumpToStep Not Found stepId=" + stepId);

            SetActiveStep(step);
            step.Start();
        }

        /// <summary>
        /// Links steps read from JSON back to this flow: each step gets its workflow and each group
        /// hears its children again; child flows are linked in turn, and heard again too.
        /// </summary>
        internal void AttachSteps()
        {
            foreach (var step in Steps)
            {
                step.Workflow = this;

                if (step is StepGroupStep groupStep)
                {
                    foreach (var child in groupStep.Steps)
                    {
                        child.Workflow = this;
                        (child as ChildFlowStep)?.AttachChildWorkflow();
                    }

                    groupStep.RehookEvents();
                }

                (step as ChildFlowStep)?.AttachChildWorkflow();
            }
        }

        private void RecordTiming(Step step)
        {
            if (step == null || step.Status != Step.StepStatus.Complete)
            {
                return;
            }

            Timings.Add(new FlowTimingMetric { Name = step.Id, Start = step.StartTime, End = step.EndTime });
        }

        private void RaiseStatusChanged(WorkflowAction action)
        {
            StatusChanged?.Invoke(this, new WorkflowStatusEventArgs(this, action));
        }
    }
}
