using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;

namespace Elnobex.SmartFlow.BusinessLogic
{
    /// <summary>
    /// Handles the steps of a task flow: records each activity's outcome, checks it before the
    /// activity is left, and sends the task to the back office as a calendar entry when the flow
    /// starts and when it is completed.
    /// </summary>
    public class TaskLogic : BaseLogic
    {
        /// <summary>
        /// Result keys of the activity buttons.
        /// </summary>
        public const string FailActivity = "FailActivity";
        public const string PassActivity = "PassActivity";
        public const string NotApplicableActivity = "NotApplicableActivity";

        private const string ActivityClauseFlow = "ClauseFlow";

        private readonly ITaskActivityValidator _taskActivityValidator;

        public TaskLogic(BaseLogicParameters parameters, ITaskActivityValidator taskActivityValidator) : base(parameters)
        {
            _taskActivityValidator = taskActivityValidator;
        }

        /// <summary>
        /// Stamps the start of the task and sends the calendar entry start in the background.
        /// </summary>
        public void OnTaskFlowStarted(WorkflowArgs workflowArgs)
        {
            var taskFlow = (TaskFlow)workflowArgs.Workflow;
            taskFlow.StartDateTimeUtc = DateTime.UtcNow;

            var taskDefinition = taskFlow.TaskDefinition;
            var startDateTimeUtc = taskFlow.StartDateTimeUtc;
            Task.Run(async () =>
            {
                try
                {
                    await new CalendarEntrySender().SendCalendarEntryStart(taskDefinition.Id, taskDefinition.TimeClassification, taskDefinition.Name, startDateTimeUtc);
                }
                catch (Exception ex)
                {
                    Logger.LogException(LogLevel.Error, ex);
                }
            });
        }

        public void OnTaskFlowCompleted(WorkflowArgs workflowArgs)
        {
            var taskFlow = (TaskFlow)workflowArgs.Workflow;
            Logger.LogMessage(LogLevel.Info, $"{nameof(OnTaskFlowCompleted)} Task={taskFlow.TaskName}, Complete={taskFlow.TaskResult?.Complete}");
        }

        /// <summary>
        /// A task asks for a signature when its definition has CaptureSignature set.
        /// </summary>
        public bool EvaluateSignatureStepRequired(WorkflowArgs workflowArgs)
        {
            var taskFlow = (TaskFlow)workflowArgs.Workflow;
            return taskFlow.TaskDefinition.CaptureSignature != 0;
        }

        /// <summary>
        /// Sends the task with every activity result and the signature, from the start of the flow
        /// to now, and marks the task result complete.
        /// </summary>
        public async Task<bool> TriggerCompleteTaskFlowAsync(EventTriggerArgs eventTriggerArgs)
        {
            var taskFlow = (TaskFlow)eventTriggerArgs.Workflow;
            var taskDefinition = taskFlow.TaskDefinition;
            var taskResultContainer = taskFlow.TaskResult;

            var taskResult = new TaskResult
            {
                TaskId = taskDefinition.Id,
                JourneyId = taskFlow.Journey?.JourneyId,
                JourneyDropId = taskFlow.SiteVisit?.JourneyDropId,
                OrderRef = taskFlow.Consignment?.OrderRef,
                ActivityResults = taskResultContainer.ActivityResults.Select(GetActivityResult).ToList()
            };

            var signatureResult = taskResultContainer.CompleteTaskSignatureResult;
            if (signatureResult?.Signature != null && signatureResult.Signature.Count > 0)
            {
                taskResult.Signatory = signatureResult.PrintedName;
                taskResult.Signature = IoC.ServiceLocator.Resolve<ISignatureConverter>().ConvertToTMCSignature(signatureResult.Signature);
            }

            try
            {
                await new CalendarEntrySender().SendCalendarEntryImport(taskFlow.StartDateTimeUtc, DateTime.UtcNow, taskDefinition.TimeClassification, taskDefinition.Name, taskResult);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
                await AlertService.DisplayOKAlert(taskDefinition.Name, Strings.UnexpectedError);
                return false;
            }

            taskResultContainer.Complete = true;
            return true;
        }

        /// <summary>
        /// Takes the photo of an image activity from its page into the activity result.
        /// </summary>
        public Task<bool> TriggerActivityImageCaptureAsync(EventTriggerArgs eventTriggerArgs)
        {
            var step = eventTriggerArgs.Workflow.CurrentStep;
            var result = GetActivityResult(eventTriggerArgs);

            if (step.DataSource is List<string> imagePaths)
            {
                result.Image = imagePaths.FirstOrDefault();
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// An activity that is not pass/fail counts as passed once its entry is complete. An
        /// incomplete entry is shown to the driver and keeps them on the activity. A pass/fail
        /// activity is checked by the trigger of the button pressed, which runs after this one.
        /// </summary>
        public async Task<bool> TriggerActivityCompleteAsync(EventTriggerArgs eventTriggerArgs)
        {
            var activity = (ActivityDefinition)eventTriggerArgs.Workflow.CurrentStep.StepData;
            if (activity.FailOrPass?.Visible == true)
            {
                return true;
            }

            var result = GetActivityResult(eventTriggerArgs);
            result.ActivityCompletion = ActivityCompletion.Passed;
            return await ValidateAsync(activity, result);
        }

        public Task<bool> TriggerFailActivityAsync(EventTriggerArgs eventTriggerArgs)
        {
            var activity = (ActivityDefinition)eventTriggerArgs.Workflow.CurrentStep.StepData;
            return SetActivityCompletionAsync(activity, GetActivityResult(eventTriggerArgs), ActivityCompletion.Failed,
                activity.FailOrPass?.ClauseGroupForFailure, eventTriggerArgs.EventData as StepResult);
        }

        public Task<bool> TriggerPassActivityAsync(EventTriggerArgs eventTriggerArgs)
        {
            var activity = (ActivityDefinition)eventTriggerArgs.Workflow.CurrentStep.StepData;
            return SetActivityCompletionAsync(activity, GetActivityResult(eventTriggerArgs), ActivityCompletion.Passed,
                activity.FailOrPass?.ClauseGroupForPass, eventTriggerArgs.EventData as StepResult);
        }

        public Task<bool> TriggerNotApplicableActivityAsync(EventTriggerArgs eventTriggerArgs)
        {
            GetActivityResult(eventTriggerArgs).ActivityCompletion = ActivityCompletion.NotApplicable;
            return Task.FromResult(true);
        }

        public Task<bool> TriggerFailCombinedActivityAsync(EventTriggerArgs eventTriggerArgs)
        {
            return SetCombinedActivityCompletion(eventTriggerArgs, ActivityCompletion.Failed);
        }

        public Task<bool> TriggerPassCombinedActivityAsync(EventTriggerArgs eventTriggerArgs)
        {
            return SetCombinedActivityCompletion(eventTriggerArgs, ActivityCompletion.Passed);
        }

        public Task<bool> TriggerNotApplicableCombinedActivityAsync(EventTriggerArgs eventTriggerArgs)
        {
            return SetCombinedActivityCompletion(eventTriggerArgs, ActivityCompletion.NotApplicable);
        }

        /// <summary>
        /// All activities on the combined page must be complete before the driver moves on; the
        /// first incomplete one is shown. Activities that are not pass/fail count as passed.
        /// </summary>
        public async Task<bool> TriggerCombinedActivityCompleteAsync(EventTriggerArgs eventTriggerArgs)
        {
            var taskFlow = (TaskFlow)eventTriggerArgs.Workflow;

            foreach (var activity in taskFlow.TaskDefinition.Activities)
            {
                var result = taskFlow.TaskResult.ActivityResults.Single(x => x.Id == activity.Id);
                if (activity.FailOrPass?.Visible != true)
                {
                    result.ActivityCompletion = ActivityCompletion.Passed;
                }

                if (!await ValidateAsync(activity, result))
                {
                    return false;
                }
            }

            return true;
        }

        private async Task<bool> SetActivityCompletionAsync(ActivityDefinition activity, ActivityResultContainer result, ActivityCompletion activityCompletion, string clauseGroup, StepResult nextStepResult)
        {
            var previousCompletion = result.ActivityCompletion;
            result.ActivityCompletion = activityCompletion;
            if (!await ValidateAsync(activity, result))
            {
                result.ActivityCompletion = previousCompletion;
                return false;
            }

            if (string.IsNullOrWhiteSpace(clauseGroup) || nextStepResult == null)
            {
                return true;
            }

            // The outcome needs a clause from its group: the clause flow runs in place of moving
            // on, and moves on to the next step once it completes.
            var clauseCodeConfig = new ClauseCodeViewModel.ClauseCodeConfig
            {
                ClauseSelectionTitle = activity.Name,
                ClauseCodesFilterOptions = new ClauseCodesFilterOptions
                {
                    ClauseGroupDescription = clauseGroup
                },
                ResultContainer = result.ClauseResults,
                Group2Title = Strings.Reason
            };

            var clauseFlow = new WorkflowBuilder().CreateClauseFlow(ActivityClauseFlow, clauseCodeConfig, result);
            var clauseFlowChildFlowStep = new ChildFlowStep
            {
                Id = "ActivityClauseFlowStep",
                RemoveChildFlowStepWhenChildFlowComplete = true,
                ChildWorkflow = clauseFlow,
                Results = { { "Default", nextStepResult } }
            };

            App.CurrentWorkflow.CurrentStep.Workflow.AddStep(clauseFlowChildFlowStep);
            await App.CurrentWorkflow.CurrentStep.CompleteStep(new ChangeStepStepResult(clauseFlowChildFlowStep.Id), true);
            return false;
        }

        /// <summary>
        /// Records the outcome of one activity of the combined page. The driver stays on the page,
        /// which shows the outcome, until Done: the step is not left.
        /// </summary>
        private Task<bool> SetCombinedActivityCompletion(EventTriggerArgs eventTriggerArgs, ActivityCompletion activityCompletion)
        {
            var taskFlow = (TaskFlow)eventTriggerArgs.Workflow;
            var activity = (ActivityDefinition)eventTriggerArgs.EventData;
            taskFlow.TaskResult.ActivityResults.Single(x => x.Id == activity.Id).ActivityCompletion = activityCompletion;
            return Task.FromResult(false);
        }

        private async Task<bool> ValidateAsync(ActivityDefinition activity, ActivityResultContainer result)
        {
            var message = _taskActivityValidator.Validate(activity, result);
            if (message == null)
            {
                return true;
            }

            await AlertService.DisplayOKAlert(activity.Name, message);
            return false;
        }

        private static ActivityResultContainer GetActivityResult(EventTriggerArgs eventTriggerArgs)
        {
            var taskFlow = (TaskFlow)eventTriggerArgs.Workflow;
            var activity = (ActivityDefinition)taskFlow.CurrentStep.StepData;
            return taskFlow.TaskResult.ActivityResults.Single(x => x.Id == activity.Id);
        }

        /// <summary>
        /// Passed is sent only for an activity passed or failed; a photo is sent as base64.
        /// </summary>
        private static ActivityResult GetActivityResult(ActivityResultContainer result)
        {
            var activityResult = new ActivityResult
            {
                ActivityId = result.Id,
                Text = string.IsNullOrEmpty(result.MultilineText) ? result.Text : result.MultilineText,
                YesNo = result.YesNoSelection
            };

            if (decimal.TryParse(result.Number, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
            {
                activityResult.Number = number;
            }

            if (result.ActivityCompletion == ActivityCompletion.Passed || result.ActivityCompletion == ActivityCompletion.Failed)
            {
                activityResult.Passed = result.ActivityCompletion == ActivityCompletion.Passed;
            }

            if (!string.IsNullOrEmpty(result.Image) && File.Exists(result.Image))
            {
                activityResult.Image = Convert.ToBase64String(File.ReadAllBytes(result.Image));
            }

            if (!string.IsNullOrEmpty(result.ClauseResults?.ClauseCode))
            {
                activityResult.Clause = new Clause
                {
                    Code = result.ClauseResults.ClauseCode,
                    SubCode = result.ClauseResults.SubClauseCode,
                    Comments = result.ClauseResults.AdditionalSupportingText
                };
            }

            return activityResult;
        }
    }
}
