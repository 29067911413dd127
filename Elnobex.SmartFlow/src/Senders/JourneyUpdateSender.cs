/*
 * Tells the TMC client what happened to a journey update: that it was ignored for a whole journey,
 * that it was ignored for one site visit, or that it was received. Each call is timed and logged,
 * and a cancelled request is logged as an error. Each method returns true unless an exception
 * other than cancellation escapes, which reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;

namespace Elnobex.SmartFlow.Senders
{
	public class JourneyUpdateSender : BaseSender
	{
		public async Task<bool> FailJourneyUpdate(string journeyId, string updateId, DateTime receivedTime)
		{
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				// The journey-wide variant passes null for the drop id and site name that
				// FailJourneyUpdateForSiteVisit supplies from its arguments.
				await TmcClient.FailJourneyUpdate(journeyId, updateId, receivedTime, null, null);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "JourneyUpdateSender.FailJourneyUpdate" }, { "Info", $"Ignoring journey update {updateId} for journey {journeyId}" } });
			}
			catch (TaskCanceledException e)
			{
				Logger.LogException(LogLevel.Error, e);
			}
			return true;
		}

		public async Task<bool> FailJourneyUpdateForSiteVisit(string journeyId, string updateId, DateTime receivedTime, string journeyDropId, string siteName)
		{
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				await TmcClient.FailJourneyUpdate(journeyId, updateId, receivedTime, journeyDropId, siteName);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "JourneyUpdateSender.FailJourneyUpdateForSiteVisit" }, { "Info", $"Ignoring journey update {updateId} for journey {journeyId}, journeyDropId {journeyDropId}, siteName {siteName}" } });
			}
			catch (TaskCanceledException e)
			{
				Logger.LogException(LogLevel.Error, e);
			}
			return true;
		}

		/// <summary>
		/// currentJourneyId is "0" when the caller leaves it out, and it is passed to the client as
		/// given.
		/// </summary>
		public async Task<bool> MarkJourneyUpdateReceived(string journeyId, string updateId, DateTime receivedTime, string currentJourneyId = "0")
		{
			try
			{
				var logMonitorId = Logger.StartTimedEvent();
				await TmcClient.MarkJourneyUpdateReceived(journeyId, updateId, receivedTime, currentJourneyId);
				Logger.CompleteTimedEvent(logMonitorId, LoggingPhrases.Processing, new Dictionary<string, object> { { "Method", "JourneyUpdateSender.MarkJourneyUpdateReceived" }, { "Info", $"Marking journey update {updateId} for journey {journeyId} as received" } });
			}
			catch (TaskCanceledException e)
			{
				Logger.LogException(LogLevel.Error, e);
			}

			return true;
		}
	}
}
