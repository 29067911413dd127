/*
 * Builds calendar entries from task details and posts them to the TMC client for the current
 * driver. One call marks the start of an entry and the other imports a complete entry with start
 * and end dates. Both read the driver and the optional tractor from App.TmcUserSession, and both
 * wrap the request in a timed log event.
 */
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public class CalendarEntrySender : BaseSender, ICalendarEntrySender
	{
		public async Task<bool> SendCalendarEntryStart(int taskId, char classification, string taskName, DateTime startDate)
		{
			// A blank or whitespace task name skips the request and still reports true, so callers
			// cannot tell it apart from a sent entry.
			if (string.IsNullOrWhiteSpace(taskName))
			{
				return true;
			}

			Guid logMonitorId = Logger.StartTimedEvent();

			// The tractor is optional, so VehicleId is null when no tractor is set; the char
			// classification is sent as a one-character string.
			var calendarEntry = new CalendarEntry
			{
				Text = taskName,
				TimeClassification = classification.ToString(),
				StartDate = startDate,
				VehicleId = App.TmcUserSession.Tractor?.Id,
				TaskResult = new TaskResult { TaskId = taskId }
			};

			await TmcClient.SendCalendarEntryStart(App.TmcUserSession.Driver.Id, calendarEntry);

			Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "CalendarEntrySender.SendCalendarEntryStart" }, { "TaskName", taskName } });

			return true;
		}

		public async Task<bool> SendCalendarEntryImport(DateTime startDate, DateTime endDate, char classification, string taskName, TaskResult taskResult)
		{
			Guid logMonitorId = Logger.StartTimedEvent();

			var calendarEntry = new CalendarEntry
			{
				Text = taskName,
				TimeClassification = classification.ToString(),
				StartDate = startDate,
				EndDate = endDate,
				VehicleId = App.TmcUserSession.Tractor?.Id,
				TaskResult = taskResult
			};

			await TmcClient.SendCalendarEntryImport(App.TmcUserSession.Driver.Id, calendarEntry);

			Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "CalendarEntrySender.SendCalendarEntryImport" }, { "TaskName", taskName } });

			return true;
		}
	}
}
