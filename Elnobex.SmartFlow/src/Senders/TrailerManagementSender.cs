/*
 * Drops and picks up trailers through the TMC client after a connection check. Any failure is
 * logged and shown in an alert that offers Retry or OK. Retry calls the same method again with the
 * same arguments, while OK ends with false for a drop or null for a pickup. Each retry is a new
 * call with its own alert, and nothing caps how many times the user can choose Retry.
 */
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
	public class TrailerManagementSender : BaseSender, ITrailerManagementSender
	{
		public async Task<bool> DropTrailerAsync(string trailerId, string tractorId, int? journeyId)
		{
			try
			{
				// The check runs inside the try, so anything it throws is handled by the catches
				// below in the same way as a failed request.
				ConnectionHelper.CheckIfConnected();

				var logMonitorId = Logger.StartTimedEvent();
				await TmcClient.TrailerDropAsync(trailerId, tractorId, journeyId, null, null);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "TrailerManagementSender.DropTrailerAsync" }, { "Info", $"Dropping trailer {trailerId}" } });

				return true;
			}
			catch (UnsuccessfulResponseException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				var message = StatusCodeHelper.GetErrorMessage(exception.ErrorCode);
				if (exception.HttpStatusCode == HttpStatusCode.Unauthorized)
				{
					message = Strings.Unauthorized;
				}

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				// Because of the &&, a declined retry returns false without calling again, and a
				// retry returns the result of the new attempt. For example, Retry, Retry and then
				// OK make three requests and return false.
				return requestRetry && await DropTrailerAsync(trailerId, tractorId, journeyId);
			}
			catch (TaskCanceledException exception)
			{
				// A cancelled request shows the connection-error text, the same text as a missing
				// connection below.
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.ConnectionError;

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				return requestRetry && await DropTrailerAsync(trailerId, tractorId, journeyId);
			}
			catch (NoConnectionException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.ConnectionError;

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				return requestRetry && await DropTrailerAsync(trailerId, tractorId, journeyId);
			}
			catch (Exception exception)
			{
				// The handlers go from specific to general, and this last one catches whatever the
				// three before it do not.
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.UnexpectedError;

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				return requestRetry && await DropTrailerAsync(trailerId, tractorId, journeyId);
			}
		}

		public async Task<Resource> PickupTrailerAsync(string oldTrailerId, string newTrailerId, string tractorId, int? journeyId, int? journeyDropId)
		{
			try
			{
				ConnectionHelper.CheckIfConnected();

				// ForceChange is sent as false. The new trailer id goes in the call itself, while
				// the old trailer, tractor, journey and drop go in the body.
				var trailerPickupRequestBody = new TrailerPickupRequestBody
				{
					ForceChange = false,
					JourneyId = journeyId,
					JourneyDropId = journeyDropId,
					OldTrailerId = oldTrailerId,
					TractorId = tractorId
				};

				var logMonitorId = Logger.StartTimedEvent();
				// The client's reply is wrapped in a new Resource, and that Resource is what a
				// successful pickup returns.
				var resource = new Resource(await TmcClient.TrailerPickupAsync(newTrailerId, trailerPickupRequestBody));
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "TrailerManagementSender.PickupTrailerAsync" }, { "Info", $"Picking up trailer {newTrailerId}" } });
				return resource;
			}
			catch (UnsuccessfulResponseException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				// StatusCodeHelper turns the error code into text, which is replaced by the
				// unauthorized text for a 401.
				var message = StatusCodeHelper.GetErrorMessage(exception.ErrorCode);
				if (exception.HttpStatusCode == HttpStatusCode.Unauthorized)
				{
					message = Strings.Unauthorized;
				}

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				// Choosing OK returns null, so a null result means the pickup was abandoned after
				// an error.
				return requestRetry ? await PickupTrailerAsync(oldTrailerId, newTrailerId, tractorId, journeyId, journeyDropId) : null;
			}
			catch (TaskCanceledException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.ConnectionError;

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				return requestRetry ? await PickupTrailerAsync(oldTrailerId, newTrailerId, tractorId, journeyId, journeyDropId) : null;
			}
			catch (NoConnectionException exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.ConnectionError;

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				return requestRetry ? await PickupTrailerAsync(oldTrailerId, newTrailerId, tractorId, journeyId, journeyDropId) : null;
			}
			catch (Exception exception)
			{
				Logger.LogException(LogLevel.Error, exception);
				var message = Strings.UnexpectedError;

				var requestRetry = await AlertService.DisplayAlert(string.Empty, message, Strings.Retry, Strings.OK);
				return requestRetry ? await PickupTrailerAsync(oldTrailerId, newTrailerId, tractorId, journeyId, journeyDropId) : null;
			}
		}
	}
}
