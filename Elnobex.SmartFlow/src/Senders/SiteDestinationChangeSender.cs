/*
 * Marks a journey drop as the next site at the TMC client, on a background task that the caller
 * does not await.
 */
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public class SiteDestinationChangeSender : BaseSender
	{
		public void SendSiteDestinationChange(Journey journey, SiteVisit siteVisit)
		{
			var deviceId = DeviceInfo.DeviceId();
			var journeyId = journey.JourneyId.ToString();
			var journeyDropId = siteVisit.JourneyDropId.ToString();
			
			Task.Run(async () =>
			{
				try
				{
					// DateTime.UtcNow is read when the background task runs, not when
					// SendSiteDestinationChange is called.
					await TmcClient.SetAsNextSite(journeyId, journeyDropId, new JourneyDevice { Id = deviceId }, DateTime.UtcNow);
				}
				catch (TaskCanceledException e)
				{
					Logger.LogException(LogLevel.Error, e);
				}
			});
		}
	}
}
