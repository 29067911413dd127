/*
 * Asks the TMC client to reset a journey for this device and returns true when the call completes.
 * On any failure it logs the exception, shows the user an OK alert and returns false.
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
	public class ResetJourneySender : BaseSender
	{
		public async Task<bool> ResetJourneyAsync(Journey journey)
		{ 
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				var journeyDevice = new JourneyDevice
				{
					Id = DeviceInfo.DeviceId()
				};
				// The request carries the current UTC time and the journey's Paused flag.
				await TmcClient.ResetJourney(journey.JourneyId.ToString(), journeyDevice, DateTime.UtcNow, false, journey.Paused);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "ResetJourneySender.ResetJourneyAsync" }, { "Info", "ResetJourneyAsync" } });
			}
			catch (UnsuccessfulResponseException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				// A server error is turned into text from its error code, but a 401 Unauthorized
				// replaces that text with the unauthorized message.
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
				// Other failures show a generic error message, except a cancellation or a missing
				// connection, which show the connection message.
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
