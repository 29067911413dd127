/*
 * Suspends a journey at the TMC client for this device. The caller can ask for it as a pause or as
 * removal of the device resource only; both are off by default. Failures are logged, shown in an
 * OK alert and return false, and a completed call returns true.
 */
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Senders
{
	public class SuspendJourneySender : BaseSender
	{
		public async Task<bool> SuspendJourneyAsync(int journeyId, bool pauseJourney = false, bool removeDeviceResourceOnly = false)
		{ 
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				var journeyDevice = new JourneyActivateDevice
				{
					Id = DeviceInfo.DeviceId()
				};

				// The driver card and position are sent as null; the named arguments keep these
				// optional values in their intended parameters.
				await TmcClient.SuspendJourney(journeyId.ToString(), journeyDevice, DateTime.UtcNow, newDriverCardId: null, pauseJourney: pauseJourney, latitude: null, longitude: null, removeDeviceResourceOnly: removeDeviceResourceOnly);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "SuspendJourneySender.SuspendJourneyAsync" } });
			}
			catch (UnsuccessfulResponseException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				// A 401 response replaces the error-code message with the unauthorized text.
				var message = IoC.ServiceLocator.Resolve<IStatusCodeHelper>().GetErrorMessage(exception.ErrorCode);
				if (exception.HttpStatusCode == HttpStatusCode.Unauthorized)
				{
					message = Strings.Unauthorized;
				}

				await AlertService.DisplayOKAlert(string.Empty, message);
				return false;
			}
			catch (Exception exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.UnexpectedError;
				// A cancellation or a missing connection counts as a connection error; any other
				// exception shows the unexpected-error text.
				if (exception is TaskCanceledException || exception is NoConnectionException)
				{
					message = Strings.ConnectionError;
				}

				await AlertService.DisplayOKAlert(string.Empty, message);
				return false;
			}

			return true;
		}
	}
}
