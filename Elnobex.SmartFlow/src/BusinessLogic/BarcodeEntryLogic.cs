/*
 * Sends calendar entries for a barcode entry workflow, driven by two event triggers. The start
 * trigger stamps the flow's StartDateTimeUtc and sends a calendar entry start. The import trigger
 * later sends an import that runs from that stamp to the current UTC time, with a task result tied
 * to the flow's journey and drop. Both look up the task definition by the flow's
 * CalendarEntryTaskName through ITaskHelper. Both return true when they skip for a blank name or
 * an unknown task, so a skip never fails the trigger.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class BarcodeEntryLogic : BaseLogic
    {
        public BarcodeEntryLogic(BaseLogicParameters parameters) : base(parameters)
        {
        }

        public async Task<bool> TriggerSendCalendarEntryStartAsync(EventTriggerArgs eventTriggerArgs)
        {
            var flow = (BarcodeEntryFlow)eventTriggerArgs.Workflow;
            // Stamped before the name checks, so the flow holds a start time even when no start
            // entry is sent.
            flow.StartDateTimeUtc = DateTime.UtcNow;

            if (string.IsNullOrWhiteSpace(flow.Data.CalendarEntryTaskName))
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Warning, "No task name passed so calendar entry start will not be sent.");

                // Nothing to do.
                return true;
            }

            // ITaskHelper is resolved from the service locator at call time, not taken from
            // BaseLogicParameters.
            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var taskDefinition = taskHelper.GetTaskFromName(flow.Data.CalendarEntryTaskName);
            if (taskDefinition == null)
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Warning, $"'{flow.Data.CalendarEntryTaskName}' task definition does not exist.");

                // Nothing to do.
                return true;
            }

            var sender = new CalendarEntrySender();
            // Awaited without a try/catch, so an exception from the sender reaches the trigger's
            // caller instead of producing true or false.
            await sender.SendCalendarEntryStart(taskDefinition.Id, taskDefinition.TimeClassification, taskDefinition.Name, flow.StartDateTimeUtc);
            
            return true;
        }

        /// <summary>
        /// Looks up the task by name again rather than reusing anything from the start trigger;
        /// only StartDateTimeUtc carries over between the two.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryImportAsync(EventTriggerArgs eventTriggerArgs)
        {
            var flow = (BarcodeEntryFlow)eventTriggerArgs.Workflow;
            
            if (string.IsNullOrWhiteSpace(flow.Data.CalendarEntryTaskName))
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Warning, "No task name passed so calendar entry import will not be sent.");

                // Nothing to do.
                return true;
            }

            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var taskDefinition = taskHelper.GetTaskFromName(flow.Data.CalendarEntryTaskName);
            if (taskDefinition == null)
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Warning, $"'{flow.Data.CalendarEntryTaskName}' task definition does not exist.");

                // Nothing to do.
                return true;
            }

            // Ties the result to the journey and drop the flow belongs to.
            var taskResult = new TaskResult
            {
                TaskId = taskDefinition.Id,
                JourneyId = flow.JourneyId,
                JourneyDropId = flow.JourneyDropId
            };

            // Get the first activity to create a completed activity result that the import can pickup
            var activityDefinition = taskHelper.GetFirstActivityFromTask(taskDefinition);
            // With no first activity, the task result is sent with ActivityResults left as
            // TaskResult initialises it.
            if (activityDefinition != null)
            {
                var activityResult = new ActivityResult
                {
                    ActivityId = activityDefinition.Id,
                    Passed = true
                };

                // Holds one passed result, for the first activity only.
                taskResult.ActivityResults = new List<ActivityResult> { activityResult };
            }

            var sender = new CalendarEntrySender();
            // StartDateTimeUtc comes from the start trigger; if that trigger never ran on this
            // flow, the value sent here is whatever the flow held before.
            await sender.SendCalendarEntryImport(flow.StartDateTimeUtc, DateTime.UtcNow, taskDefinition.TimeClassification, taskDefinition.Name, taskResult);

            return true;
        }
    }
}
