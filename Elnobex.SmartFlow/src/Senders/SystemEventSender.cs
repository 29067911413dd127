/*
 * Turns rule ids into SystemEvent records for a journey and drop, then sends them one after
 * another on a background task. Both SendSystemEvent overloads wrap one rule id in a list and pass
 * it to SendSystemEvents.
 */
using Elnobex.Mobile.Logging;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public class SystemEventSender : BaseSender, ISystemEventSender
	{
		public void SendSystemEvent(string ruleId, int journeyId, string eventInfo1, int journeyDropId)
		{
			SendSystemEvents(new List<string>() { ruleId }, journeyId.ToString(), eventInfo1, journeyDropId.ToString());
		}
		
		public void SendSystemEvent(string ruleId, string journeyId, string eventInfo1, string journeyDropId)
		{
			SendSystemEvents(new List<string>() { ruleId }, journeyId, eventInfo1, journeyDropId);
		}
		
		public void SendSystemEvents(IEnumerable<string> ruleIds, string journeyId, string eventInfo1, string journeyDropId)
		{
			// The display name is null when there is no session or no driver.
			var displayName = App.TmcUserSession?.Driver?.FullName;
			// ToList builds the events now, so each EventDateTime records the time of this call
			// rather than the time the background task sends it.
			var systemEvents = ruleIds.Select(ruleId => new SystemEvent
			{
				RuleId = ruleId,
				EventDateTime = DateTime.UtcNow,
				DisplayName = displayName,
				JourneyId = journeyId,
				EventInfo1 = eventInfo1,
				JourneyDropId = journeyDropId,
			}).ToList();

			Task.Run(async () => 
			{
				await SendSystemEvents(systemEvents);
			});
		}
		
		private async Task SendSystemEvents(IEnumerable<SystemEvent> systemEvents)
		{
			// Events are sent in order; a cancelled one is logged as a warning and the loop moves
			// on to the next.
			foreach (var systemEvent in systemEvents)
			{
				try
				{
					await TmcClient.SendSystemEvent(systemEvent);
				}
				catch (TaskCanceledException e)
				{
					Logger.LogException(LogLevel.Warning, e);
				}
			}
		}
	}
}
