/*
 * Uploads a consignment's photos for a journey drop. It reads each image file from disk and sends
 * them base64-encoded in one ConsignmentImages request.
 */
using Elnobex.Mobile.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.Senders
{
	public class ConsignmentImagesSender : BaseSender
	{
		public async Task<bool> SendConsignmentImages(int journeyId, int journeyDropId, Consignment consignment)
		{
			// A null consignment, a null path list or an empty list sends nothing and counts as
			// success.
			if (consignment?.ImagePaths == null || consignment.ImagePaths.Count == 0)
			{
				return true;
			}

			var imageList = new List<string>();

			// The files are read before the try, so a missing or unreadable file throws to the
			// caller instead of returning false.
			foreach (var imagePath in consignment.ImagePaths)
			{
				var base64Image = Convert.ToBase64String(File.ReadAllBytes(imagePath));
				imageList.Add(base64Image);
			}

			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				var request = new ConsignmentImages
				{
					JourneyId = journeyId,
					JourneyDropId = journeyDropId,
					OrderRef = consignment.OrderRef,
					TriggerPodPocExport = false,
					Images = imageList
				};
				await TmcClient.AddConsignmentImages(request);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "PodPocSender.SendConsignmentImages" } });
			}
			catch (TaskCanceledException e)
			{
				Logger.LogException(LogLevel.Error, e);
				// Only a cancelled upload turns into a false result.
				return false;
			}

			return true;
		}
	}
}
