/*
 * Contract for sending calendar entries, where each asynchronous call answers a bool.
 */
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public interface ICalendarEntrySender
	{
		Task<bool> SendCalendarEntryStart(int taskId, char classification, string taskName, DateTime startDate);
		/// <summary>
		/// Unlike the start entry, this one carries both start and end dates and a task result.
		/// </summary>
		Task<bool> SendCalendarEntryImport(DateTime startDate, DateTime endDate, char classification, string taskName, TaskResult taskResult);
	}
}
