/*
 * Reports a finished site visit of a journey to the TMC client without making the caller wait for
 * the request.
 */
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public class CompleteJourneySender : BaseSender
	{
		public void SendCompleteJourney(Journey journey, SiteVisit siteVisit)
		{
			var deviceId = DeviceInfo.DeviceId();
			var journeyId = journey.JourneyId.ToString();
			
			// These are read here rather than inside the task, so reassigning the visit's
			// properties after this call does not change the request.
			var ata = siteVisit.Ata;
			var atd = siteVisit.Atd;
			var actualCallSequence = siteVisit.ActualCallSequence;
			
			var completeJourneySiteVisit = new CompleteJourneySiteVisit
			{
				JourneyDropId = siteVisit.JourneyDropId,
				SiteId = siteVisit.Site.Id,
			};
			
			// The task is not awaited, and a cancelled request is logged as a warning.
			Task.Run(async () =>
			{
				try
				{
					await TmcClient.CompleteJourney(journeyId, deviceId, ata, atd, actualCallSequence, completeJourneySiteVisit);
				}
				catch (TaskCanceledException e)
				{
					Logger.LogException(LogLevel.Warning, e);
				}
			});
		}
	}
}
