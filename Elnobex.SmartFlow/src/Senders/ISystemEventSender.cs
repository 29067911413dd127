/*
 * Contract for sending system events by rule id, either one at a time or for several rule ids at
 * once.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Senders
{
	public interface ISystemEventSender
	{
		void SendSystemEvent(string ruleId, int journeyId, string eventInfo1, int journeyDropId);
		void SendSystemEvent(string ruleId, string journeyId, string eventInfo1, string journeyDropId);
		void SendSystemEvents(IEnumerable<string> ruleIds, string journeyId, string eventInfo1, string journeyDropId);
	}
}
