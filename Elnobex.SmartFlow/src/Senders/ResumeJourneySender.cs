/*
 * Asks the TMC client to resume a journey on this device, stamped with the current UTC time. On
 * failure it logs the exception, shows an OK alert and returns false; a true result means the call
 * completed.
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
	public class ResumeJourneySender : BaseSender
	{
		public async Task<bool> ResumeJourneyAsync(Journey journey)
		{ 
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				var journeyDevice = new JourneyActivateDevice
				{
					Id = DeviceInfo.DeviceId()
				};
				await TmcClient.ResumeJourney(journey.JourneyId.ToString(), journeyDevice, DateTime.UtcNow);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "ResumeJourneySender.ResumeJourneyAsync" }, { "Info", "ResumeJourneyAsync" } });
			}
			catch (UnsuccessfulResponseException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				// The message comes from the response's error code unless the status is 401, in
				// which case the unauthorized text is shown instead.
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
				// Any other exception gets the unexpected-error text, or the connection-error text
				// for a cancelled request or a missing connection.
				var message = Strings.UnexpectedError;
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
