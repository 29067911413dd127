/*
 * Records time spent on a previous-goods check, and on its supervisor override, as calendar
 * entries. When the check flow starts, the start time is stored on the workflow and a start entry
 * is sent in the background. On completion, an import entry runs from that stored time to now and
 * carries a task result built from the driver's signature and compatibility answer. The supervisor
 * triggers follow the same start-then-import pattern using SupervisorStartTime, so the start
 * trigger has to run before the import trigger. Tasks are looked up by name through ITaskHelper,
 * and "Prev Goods Override" is preferred over "Supervisor".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Tmc = Elnobex.SmartFlow.Data.Tmc;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;
using Clause = Elnobex.TMCRWSRequestMeta.Core.RequestObjects.Clause;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class PreviousGoodsCheckLogic : BaseLogic
    {
        #region Private members

        /// <summary>
        /// Resolved once in the constructor. The completed handler resolves its own instance
        /// instead of using this one.
        /// </summary>
        private readonly ITaskHelper _taskHelper;

        #endregion

        public PreviousGoodsCheckLogic(BaseLogicParameters parameters) : base(parameters)
        {
            _taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
        }

        #region Event driven methods
        public void OnPreviousGoodsCheckFlowStarted(WorkflowArgs workflowArgs)
        {
            var workflow = (PreviousGoodsCheckFlow)workflowArgs.Workflow;
            // Kept on the workflow because the completed handler uses it as the import's start
            // time. It is set before the task lookup, so it is recorded even when no task is
            // found.
            workflow.PreviousGoodsStartTime = DateTime.UtcNow;
            var taskName = "Previous Goods";
            var prevGoodsTask = _taskHelper.GetTaskFromName(taskName);
            // If no task named "Previous Goods" exists, no start entry is sent. Completion still
            // sends an import, with a null task result.
            if (prevGoodsTask == null) return;

            var taskId = prevGoodsTask.Id;
            var timeClassification = prevGoodsTask.TimeClassification;
            
            // Fire-and-forget: the handler returns without awaiting, and any send failure is only
            // logged inside the lambda.
            Task.Run(async () =>
            {
                var calendarEntrySender = new CalendarEntrySender();
                
                try
                {
                    await calendarEntrySender.SendCalendarEntryStart(taskId, timeClassification, taskName, workflow.PreviousGoodsStartTime);
                }
                catch (Exception ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                }
            });
        }

        public void OnPreviousGoodsCheckFlowCompleted(WorkflowArgs workflowArgs)
        {
            var workflow = (PreviousGoodsCheckFlow)workflowArgs.Workflow;
            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var signatureConverter = new SignatureConverter();
            var taskName = "Previous Goods";
            var previousGoodsTask = taskHelper.GetTaskFromName(taskName);
            // Falls back to the default classification when the task is missing, so the import can
            // still be sent.
            var timeClassification = previousGoodsTask?.TimeClassification ?? TaskHelper.DefaultTimeClassification;
            var activityDefinition = taskHelper.GetFirstActivityFromTask(previousGoodsTask);
            TaskResult taskResult = null;

            // Without the task, taskResult stays null and the import goes out without a result.
            if (previousGoodsTask != null)
            {
                taskResult = new TaskResult
                {
                    TaskId = previousGoodsTask.Id,
                    JourneyId = workflow.Journey.JourneyId,
                    JourneyDropId = workflow.SiteVisit.JourneyDropId,
                    Signatory = workflow.Data.DriverSignatureResult.PrintedName,
                    Signature = signatureConverter.ConvertToTMCSignature(workflow.Data.DriverSignatureResult.Signature)
                };
                
                if (activityDefinition != null)
                {
                    var activityResult = new ActivityResult
                    {
                        ActivityId = activityDefinition.Id,
                        Passed = workflow.Data.PreviousProductIsCompatible,
                        Text = workflow.Data.PreviousProduct,
                        Clause = workflow.ClauseCodeResult.ClauseCode != null ? new Clause { Code = workflow.ClauseCodeResult.ClauseCode } : null
                    };
    
                    taskResult.ActivityResults = new List<ActivityResult> { activityResult };
                }
            }

            // Runs in the background like the start entry. The end time is DateTime.UtcNow taken
            // when the lambda runs, not when the handler returned.
            Task.Run(async () =>
            {
                var calendarEntrySender = new CalendarEntrySender();

                try
                {
                    await calendarEntrySender.SendCalendarEntryImport(workflow.PreviousGoodsStartTime, DateTime.UtcNow,
                        timeClassification, taskName, taskResult);
                }
                catch (Exception ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                }
            });
        }

        /// <summary>
        /// Sets SupervisorStartTime, which the import trigger later uses as its start. Because
        /// SendCalendarEntryStart returns true in every case, this trigger always returns true.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryStartSupervisorAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (PreviousGoodsCheckFlow)eventTriggerArgs.Workflow;
            workflow.SupervisorStartTime = DateTime.UtcNow;
            // If a "Prev Goods Override" task exists, that name is used. Otherwise "Supervisor" is
            // used, and SendCalendarEntryStart skips the send if that task is missing too.
            var taskName = _taskHelper.GetTaskFromName("Prev Goods Override") != null ?
                "Prev Goods Override" :
                "Supervisor";
            return await SendCalendarEntryStart(taskName, workflow.SupervisorStartTime);
        }
        
        /// <summary>
        /// Unlike the start trigger, this awaits the sender without a catch, so its exceptions
        /// reach the caller and its bool is returned as-is.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryImportSupervisorAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (PreviousGoodsCheckFlow)eventTriggerArgs.Workflow;
            return await SendCalendarEntryImportSupervisor(workflow);
        }

        #endregion
        #region Evaluation methods

        /// <summary>
        /// Reads the driver's compatibility answer, the same value the completed handler reports as
        /// the activity's Passed flag.
        /// </summary>
        public bool EvaluationPreviousProductIsCompatible(WorkflowArgs workflowArgs)
        {
            return ((PreviousGoodsCheckFlow)workflowArgs.Workflow).Data.PreviousProductIsCompatible;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns true whether the task is missing, the send succeeds or the send throws. Errors
        /// are only logged.
        /// </summary>
        private async Task<bool> SendCalendarEntryStart(string taskName, DateTime startDateTimeUtc)
        {
            var task = _taskHelper.GetTaskFromName(taskName);

            if (task != null)
            {
                var calendarEntrySender = new CalendarEntrySender();
                
                try
                {
                    await calendarEntrySender.SendCalendarEntryStart(task.Id, task.TimeClassification, task.Name, startDateTimeUtc);
                }
                catch (Exception ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                }
            }
            return true;
        }

        private async Task<bool> SendCalendarEntryImportSupervisor(PreviousGoodsCheckFlow workflow)
        {
            var signatureConverter = new SignatureConverter();
            // Uses the override task first and "Supervisor" second. When neither exists, the name
            // is empty, the classification is the default and the task result is null.
            var supervisorTask = _taskHelper.GetTaskFromName("Prev Goods Override") ??
                                 _taskHelper.GetTaskFromName("Supervisor");
            var taskName = supervisorTask?.Name ?? "";
            var timeClassification = supervisorTask?.TimeClassification ?? TaskHelper.DefaultTimeClassification;
            var activityDefinition = _taskHelper.GetFirstActivityFromTask(supervisorTask);
            TaskResult taskResult = null;
            
            if (supervisorTask != null)
            {
                taskResult = new TaskResult
                {
                    TaskId = supervisorTask.Id,
                    JourneyId = workflow.Journey.JourneyId,
                    JourneyDropId = workflow.SiteVisit.JourneyDropId,
                    Signatory = workflow.Data.SupervisorSignatureResult.PrintedName,
                    Signature = signatureConverter.ConvertToTMCSignature(workflow.Data.SupervisorSignatureResult.Signature),
                };
            
                if (activityDefinition != null)
                {
                    var activityResult = GetActivityResult(workflow, activityDefinition);
                    taskResult.ActivityResults = new List<ActivityResult>
                    {
                        activityResult
                    };
                }
            }

            var calendarEntrySender = new CalendarEntrySender();

            // Not wrapped in try/catch; exceptions surface through
            // TriggerSendCalendarEntryImportSupervisorAsync.
            return await calendarEntrySender.SendCalendarEntryImport(workflow.SupervisorStartTime, DateTime.UtcNow, 
                timeClassification, taskName, taskResult);
        }
        
        /// <summary>
        /// Passed defaults to true. It becomes false only when FailOrPass is visible and its
        /// failure clause group equals the selected group, so group X against failure group X gives
        /// false, and any other group gives true. Only in the visible case is the outcome also
        /// written to PreviousProductSupervisorCheckPassed; otherwise the flow data is left
        /// untouched. The clause is always attached, even if its code is null.
        /// </summary>
        private ActivityResult GetActivityResult(PreviousGoodsCheckFlow workflow, ActivityDefinition activityDefinition)
        {
            // Check passed by default
            var activityResultPassed = true;

            if (activityDefinition.FailOrPass != null && activityDefinition.FailOrPass.Visible)
            {
                // If a 'FailOrPass' is defined, check the selected clause group against the 'FailOrPass' clause group for failing
                if (activityDefinition.FailOrPass.ClauseGroupForFailure ==
                    workflow.ClauseCodeResult.ClauseGroupCode)
                {
                    // Flag for failure
                    activityResultPassed = false;
                }

                workflow.Data.PreviousProductSupervisorCheckPassed = activityResultPassed;
            }

            var activityResult = new ActivityResult
            {
                ActivityId = activityDefinition.Id,
                Passed = activityResultPassed,
                Clause = new Clause
                {
                    Code = workflow.ClauseCodeResult.ClauseCode,
                    SubCode = workflow.ClauseCodeResult.SubClauseCode
                }
            };

            return activityResult;
        }

        #endregion
    }
}
