/*
 * Logs the user off at the TMC client, then clears the local session, the login flag and the
 * stored auth token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;

namespace Elnobex.SmartFlow.Senders
{
	public class LogoffSender : BaseSender
	{
		public async Task SendLogoff()
		{
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				// Username is read here, before the finally block replaces the session.
				await TmcClient.PerformLogOff(App.TmcUserSession.Username, DeviceInfo.DeviceId());
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "LogoffSender.SendLogoff" } });
			}
			catch (Exception exception)
			{
				Logger.LogException(LogLevel.Error, exception);
			}
			finally
			{
				// The local reset runs whether the server call succeeded or threw, so the device
				// ends up logged out either way.
				App.TmcUserSession = new TmcUserSession { Username = null };
				App.IsLoggedIn = false;
				IoC.ServiceLocator.Resolve<ISecureStorageWrapper>().Remove(Constants.TmcAuthToken);
			}
		}
	}
}
