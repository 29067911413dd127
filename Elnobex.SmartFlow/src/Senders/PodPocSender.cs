/*
 * Sends a site visit's PodPoc data. It gathers the visit's times, consignments, signature, clause
 * and base64-encoded images into a PodPocForSite and uploads it on a background task that is not
 * awaited. The source type sent with it depends on whether the user is a subcontractor.
 */
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.TmcService.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public class PodPocSender : BaseSender
	{
		private readonly IDeviceInfo _deviceInfo;
		private readonly ISourceTypeHelper _sourceTypeHelper;

		/// <summary>
		/// Both helpers are resolved from the service locator when the object is constructed, so
		/// they must be registered before a PodPocSender is created.
		/// </summary>
		public PodPocSender()
		{
			_deviceInfo = IoC.ServiceLocator.Resolve<IDeviceInfo>();
			_sourceTypeHelper = IoC.ServiceLocator.Resolve<ISourceTypeHelper>();
		}
		
		public void SendPodPoc(Journey journey, SiteVisit siteVisit)
		{
			// The finally block completes this event once the request is built and the task is
			// started, so it times the preparation but not the upload.
			var logMonitorId = Logger.StartTimedEvent();
			try
			{
				var journeyId = journey.JourneyId.ToString();
				var journeyDropId = siteVisit.JourneyDropId.ToString();
				var deviceId = _deviceInfo.DeviceId();
				var stagedSourceType = _sourceTypeHelper.GetStagedSourceType();
				var storeSourceType = _sourceTypeHelper.GetStoreSourceType();
				// Subcontractors send the store source type; everyone else sends the staged one.
				var sourceType = App.UserIsSubcontractor ? storeSourceType : stagedSourceType;

				var imageList = new List<string>();

				// With a null ImagePaths the ?. comparison is false, so the loop is skipped and an
				// empty image list is sent.
				if (siteVisit.ImagePaths?.Count > 0)
				{
					foreach (var imagePath in siteVisit.ImagePaths)
					{
						var base64Image = Convert.ToBase64String(File.ReadAllBytes(imagePath));
						imageList.Add(base64Image);
					}
				}
				
				var podPocForSite = new PodPocForSite
				{
					Ata = siteVisit.Ata,
					Atd = siteVisit.Atd,
					ActualCallSequence = siteVisit.ActualCallSequence,
					Consignments = siteVisit.GetConsignmentRequestObjects(),
					Signatory = siteVisit.Signatory,
					Signature = siteVisit.Signature,
					Clause = siteVisit.Clause?.GetRequestObject(),
					Images = imageList
				};

				Task.Run(async () =>
				{
					try
					{
						await TmcClient.SendPodPocForSite(journeyId, journeyDropId, deviceId, podPocForSite, (int)sourceType, false, true);
					}
					catch (TaskCanceledException e)
					{
						Logger.LogException(LogLevel.Warning, e);
					}
					catch (Exception e)
					{
						Logger.LogException(LogLevel.Error, e);
					}
				});
			}
			catch (Exception exception)
			{
				// A failure while building the request, such as an unreadable image file, is
				// logged here, and no upload is started.
				Logger.LogException(LogLevel.Error, exception);
			}
			finally
			{
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "PodPocSender.SendPodPoc" } });
			}
		}
	}
}
