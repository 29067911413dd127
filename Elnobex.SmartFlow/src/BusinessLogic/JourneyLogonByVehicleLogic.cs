/*
 * Sends calendar entries for a vehicle journey logon workflow. The start trigger stamps the
 * workflow with the current UTC time and sends a start entry for the task named in the event data.
 * The import trigger then sends an import entry covering that stamp up to now, with a task result
 * that marks the task's first activity as passed. The start trigger must run first, because the
 * import reads StartDateTimeUtc from the workflow. Both triggers return true even when the task
 * name is unknown; they only log a warning.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class JourneyLogonByVehicleLogic : BaseLogic
    {
        private readonly ITaskHelper _taskHelper;
        
        public JourneyLogonByVehicleLogic(BaseLogicParameters parameters) : base(parameters)
        {
            _taskHelper = Mobile.IocContainer.IoC.ServiceLocator.Resolve<ITaskHelper>();
        }

        public async Task<bool> TriggerSendCalendarEntryStartAsync(EventTriggerArgs eventTriggerArgs)
        {
            var journeyLogonByVehicleFlow = (JourneyLogonByVehicleFlow) eventTriggerArgs.Workflow;
            // Stamped before the task lookup, so the start time is set even when the definition is
            // missing.
            journeyLogonByVehicleFlow.StartDateTimeUtc = DateTime.UtcNow;

            //Get task definition, then send calendar entry start
            var taskName = (string) eventTriggerArgs.EventData;            
            var taskDefinition = _taskHelper.GetTaskFromName(taskName);
            if (taskDefinition == null)
            {
                Logger.LogMessage(LogLevel.Warn, $"'{taskName}' task definition does not exist.");
                // Returns true rather than false, so an unknown task name does not fail the
                // trigger.
                return true;
            }

            var calendarEntrySender = new CalendarEntrySender();
            await calendarEntrySender.SendCalendarEntryStart(taskDefinition.Id, taskDefinition.TimeClassification, taskDefinition.Name, journeyLogonByVehicleFlow.StartDateTimeUtc);
            return true;
        }

        public async Task<bool> TriggerSendCalendarEntryImportAsync(EventTriggerArgs eventTriggerArgs)
        {
            var journeyLogonByVehicleFlow = (JourneyLogonByVehicleFlow)eventTriggerArgs.Workflow;

            //Get task definition, then send calendar entry import
            var taskName = (string) eventTriggerArgs.EventData;            
            var taskDefinition = _taskHelper.GetTaskFromName(taskName);
            var firstActivity = _taskHelper.GetFirstActivityFromTask(taskDefinition);
            if (taskDefinition == null)
            {
                Logger.LogMessage(LogLevel.Warn, $"'{taskName}' task definition does not exist.");
                return true;
            }

            var taskResult = new TaskResult
            {
                TaskId = taskDefinition.Id
            };

            // With no first activity, the result carries only TaskId, and ActivityResults stays
            // unset.
            if (firstActivity != null)
            {
                var activityResult = new ActivityResult
                {
                    ActivityId = firstActivity.Id,
                    Passed = true
                };

                taskResult.ActivityResults = new List<ActivityResult> { activityResult };
            }
            
            var calendarEntrySender = new CalendarEntrySender();
            // The import spans from the stamp set by the start trigger to the current UTC time.
            await calendarEntrySender.SendCalendarEntryImport(journeyLogonByVehicleFlow.StartDateTimeUtc, DateTime.UtcNow, taskDefinition.TimeClassification, taskDefinition.Name, taskResult);
            return true;
        }
    }
}
