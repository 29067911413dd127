/*
 * Runs one task definition as a nested task flow inside the outer workflow. Start resolves the
 * task by TaskId and takes its completion type from a journey, site-visit or consignment override
 * when TaskOverrideLocation is set and a match exists; otherwise it reads the task definition
 * property named by TaskLocation. Missing input, NotRequired or SpecifiedInInterface completes the
 * step at once. Otherwise a TaskFlow is built with journey context and a shared
 * TaskResultContainer. Its status changes then drive the outer workflow: in progress moves the
 * active step, cancellation goes back, and anything else completes this step.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Workflows;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Elnobex.SmartFlow.Steps
{
    using SmartFlow = Elnobex.SmartFlow.Data.SmartFlow;
    using Tmc = Elnobex.SmartFlow.Data.Tmc;

    public class TaskFlowStep : Step
    {
        /// <summary>
        /// Both services are resolved from the service locator in the constructor, so they must be
        /// registered before any step is created; App supplies the session journey data used for
        /// overrides and context.
        /// </summary>
        protected readonly ISmartflowApp App;
        protected readonly ITaskHelper TaskHelper;

        public TaskFlowStep()
        {
            // The handler only removes itself, so no handler from this step stays attached after
            // it first completes.
            Completed += TaskFlowStep_Completed;
            App = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            TaskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
        }

        public string TaskId { get; set; }

        public string TaskLocation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public TaskOverrideLocation? TaskOverrideLocation { get; set; }

        public TaskResultContainer TaskResult { get; set; }

        public bool AllowCancelTask { get; set; }

        public bool ShowCancelTaskConfirmation { get; set; }

        private Elnobex.Mobile.Workflow.Workflow _taskFlow;

        public Mobile.Workflow.Workflow TaskFlow
        {
            get => _taskFlow;
            // Subscribes only when given a flow that has already left NotStarted, so a flow
            // assigned mid-run still reports back; a new flow gets its handler in Start instead.
            set
            {
                _taskFlow = value;
                if (_taskFlow != null && _taskFlow.Status != Mobile.Workflow.Workflow.WorkflowStatus.NotStarted)
                {
                    _taskFlow.StatusChanged += Taskflow_StatusChanged;
                }
            }
        }

        public override async void Start()
        {
            base.Start();

            // Each failed precondition below logs and skips through SkipTaskFlowStep, so the outer
            // workflow moves on rather than stalling on this step.
            if (string.IsNullOrWhiteSpace(TaskId))
            {
                Logger.LogMessage(LogLevel.Error, "Task Id not set.");
                await SkipTaskFlowStep();
                return;
            }

            var task = TaskHelper.GetTaskFromName(TaskId);
            if (task == null)
            {
                Logger.LogMessage(LogLevel.Error, $"Task Definition not found for task id {TaskId}.");
                await SkipTaskFlowStep();
                return;
            }

            if (string.IsNullOrWhiteSpace(TaskLocation))
            {
                Logger.LogMessage(LogLevel.Error, $"Task Location not set.");
                await SkipTaskFlowStep();
                return;
            }

            // Null means no override applies: no location set, the journey, site visit or
            // consignment is missing, the list is empty, or nothing matches this task; only then
            // is the task definition consulted.
            var completionType = CheckForCompletionTypeInTaskOverrides(task);
            if (completionType != null)
            {
                // An override with any other completion type is used as is, and the task
                // definition property is never read.
                if (completionType == SmartFlow.CompletionType.NotRequired || completionType == SmartFlow.CompletionType.SpecifiedInInterface)
                {
                    Logger.LogMessage(LogLevel.Info, $"Task Override has changed {task.Name} to be not required or specified in interface.");
                    await SkipTaskFlowStep();
                    return;
                }
            }
            else
            {
                Tmc.TaskLocation taskLocationFromTask;

                try
                {
                    // TaskLocation names a property read by reflection; an unknown name makes
                    // GetProperty return null so GetValue throws, and a property of another type
                    // makes the cast throw, so both reach the catch and skip the step.
                    taskLocationFromTask = (Tmc.TaskLocation)task.GetType().GetProperty(TaskLocation).GetValue(task);
                    completionType = taskLocationFromTask.Completion;
                }
                catch
                {
                    Logger.LogMessage(LogLevel.Error, $"Failed to get property {TaskLocation} or value from TaskDefinition.");
                    await SkipTaskFlowStep();
                    return;
                }

                if (completionType == SmartFlow.CompletionType.NotRequired || completionType == SmartFlow.CompletionType.SpecifiedInInterface)
                {
                    Logger.LogMessage(LogLevel.Info, $"Task {task.Name} not required.");
                    await SkipTaskFlowStep();
                    return;
                }
            }

            // The container is shared with the TaskFlow, so results recorded during the flow stay
            // reachable through TaskResult.
            TaskResult = new TaskResultContainer(task);
            var taskFlowData = new Workflows.TaskFlow.Data()
            {
                TaskDefinition = task,
                TaskCompletionType = completionType.Value,
                ShowBack = AllowCancelTask,
            };
            taskFlowData = GetJourneyInfoForTask(taskFlowData);
            // Assigning the field directly bypasses the TaskFlow setter, so no handler is attached
            // at this point.
            _taskFlow = new TaskFlow(taskFlowData, TaskResult);
            _taskFlow.StartFlow();

            // StartFlow can finish the flow synchronously; then the step completes at once and no
            // handler is ever attached.
            if (_taskFlow.Status == Mobile.Workflow.Workflow.WorkflowStatus.Completed)
            {
                await CompleteStep();
                return;
            }

            // Removing before adding keeps a single subscription even if a handler is already
            // attached.
            _taskFlow.StatusChanged -= Taskflow_StatusChanged;
            _taskFlow.StatusChanged += Taskflow_StatusChanged;
            // Hands the outer workflow's active step to the inner flow's current step, so the
            // task's steps run in place of this one.
            Workflow.SetActiveStep(_taskFlow.CurrentStep);

            return;
        }

        private Workflows.TaskFlow.Data GetJourneyInfoForTask(Workflows.TaskFlow.Data taskFlowData)
        {
            var journeyFlowData = App.TmcUserSession.JourneyFlowData;
            var journey = journeyFlowData?.Journey;
            // An inactive journey is left off the task data.
            if (journey != null && journey.IsActive)
            {
                taskFlowData.Journey = journey;
            }

            var siteVisit = journeyFlowData?.CurrentSiteVisit;
            if (siteVisit != null)
            {
                // The site visit is attached only while on site: HasArrived true with HasDeparted
                // false; arrived and departed leaves SiteVisit unset.
                if (siteVisit.HasArrived && !siteVisit.HasDeparted)
                {
                    taskFlowData.SiteVisit = siteVisit;
                }
            }

            return taskFlowData;
        }

        private SmartFlow.CompletionType? CheckForCompletionTypeInTaskOverrides(Tmc.TaskDefinition taskDefinition)
        {
            // Each location below reads a different override list from the current session; a
            // missing journey, site visit or consignment logs an error and returns null, so Start
            // falls back to the task definition.
            if (TaskOverrideLocation == null)
            {
                return null;
            }

            switch (TaskOverrideLocation)
            {
                case Steps.TaskOverrideLocation.StartOfJourney:
                    var journeyFlowData = App.TmcUserSession.JourneyFlowData;
                    if (journeyFlowData?.Journey == null)
                    {
                        Logger.LogMessage(LogLevel.Error, $"StartOfJourney task overrides cannot be checked as no current journey exists.");
                        return null;
                    }

                    return GetCompletionTypeFromTaskOverride(taskDefinition, journeyFlowData.Journey.StartOfJourneyTaskOverrides);

                case Steps.TaskOverrideLocation.OnSite:
                    var siteVisit = App.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
                    if (siteVisit == null)
                    {
                        Logger.LogMessage(LogLevel.Error, $"OnSite task overrides cannot be checked as no current site visit exists.");
                        return null;
                    }

                    return GetCompletionTypeFromTaskOverride(taskDefinition, siteVisit.OnSiteTaskOverrides);

                case Steps.TaskOverrideLocation.PreConsignment:
                    var preConTaskFlowData = App.TmcUserSession.JourneyFlowData;
                    if (preConTaskFlowData?.CurrentConsignment == null)
                    {
                        Logger.LogMessage(LogLevel.Error, $"PreConsignment task overrides cannot be checked as no current consignment exists.");
                        return null;
                    }

                    return GetCompletionTypeFromTaskOverride(taskDefinition, preConTaskFlowData.CurrentConsignment.PreConsignmentTaskOverrides);

                case Steps.TaskOverrideLocation.OnConsignment:
                    var onConTaskFlowData = App.TmcUserSession.JourneyFlowData;
                    if (onConTaskFlowData?.CurrentConsignment == null)
                    {
                        Logger.LogMessage(LogLevel.Error, $"OnConsignment task overrides cannot be checked as no current consignment exists.");
                        return null;
                    }

                    return GetCompletionTypeFromTaskOverride(taskDefinition, onConTaskFlowData.CurrentConsignment.OnConsignmentTaskOverrides);

                case Steps.TaskOverrideLocation.PostConsignment:
                    var postConTaskFlowData = App.TmcUserSession.JourneyFlowData;
                    if (postConTaskFlowData?.CurrentConsignment == null)
                    {
                        Logger.LogMessage(LogLevel.Error, $"PostConsignment task overrides cannot be checked as no current consignment exists.");
                        return null;
                    }

                    return GetCompletionTypeFromTaskOverride(taskDefinition, postConTaskFlowData.CurrentConsignment.PostConsignmentTaskOverrides);

                default:
                    return null;
            }
        }

        private SmartFlow.CompletionType? GetCompletionTypeFromTaskOverride(Tmc.TaskDefinition taskDefinition, System.Collections.Generic.List<SmartFlow.TaskOverride> taskOverrides)
        {
            if (taskOverrides == null || taskOverrides.Count == 0)
            {
                Logger.LogMessage(LogLevel.Error, $"Task overrides do not exist at {TaskOverrideLocation.ToString()}");
                return null;
            }

            // Find returns the first override whose TaskId equals the definition's Id; no match
            // returns null without logging.
            var taskOverride = taskOverrides.Find(x => x.TaskId == taskDefinition.Id);
            return taskOverride?.CompletionType;
        }

        private async Task SkipTaskFlowStep()
        {
            // Removing the handler first detaches it whether or not completing raises Completed.
            Completed -= TaskFlowStep_Completed;
            await CompleteStep();
        }

        private void TaskFlowStep_Completed(object sender, EventArgs e)
        {
            Completed -= TaskFlowStep_Completed;
        }

        private async void Taskflow_StatusChanged(object sender, EventArgs e)
        {
            // Each status change while in progress moves the outer workflow to the inner flow's
            // new current step.
            if (_taskFlow.Status == Mobile.Workflow.Workflow.WorkflowStatus.InProgress)
            {
                Workflow.SetActiveStep(_taskFlow.CurrentStep);
                return;
            }

            if (_taskFlow.Status == Mobile.Workflow.Workflow.WorkflowStatus.Cancelled)
            {
                // Cancelling goes back only when a BackResult is configured; otherwise the step
                // completes with its default result.
                if (BackResult != null)
                {
                    await GoBack();
                    return;
                }

                Logger.LogMessage(LogLevel.Error, $"BackResult missing for step {Id} or IsBackAllowed not true. Doing Default StepResult instead.");
                await CompleteStep();
                return;
            }

            // Any other status, Completed included, completes this step.
            await CompleteStep();
        }
    }
}
