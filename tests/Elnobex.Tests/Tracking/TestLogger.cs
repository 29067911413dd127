/*
 * Every void member does nothing and every Task member completes at once. The RunTimedEvent
 * overloads still run their delegate and return its task, so work wrapped in a timed event
 * executes and its exceptions reach the caller. StartTimedEvent returns a new Guid on each call,
 * and EncryptWithLogFileKey returns its input unchanged, so callers never receive null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using NLog.Config;
using NLog.Targets;

namespace Elnobex.Tests.Tracking
{
    /// <summary>
    /// An ILogger that writes nothing, for the service locator of tests that don't look at logs.
    /// </summary>
    public class TestLogger : ILogger
    {
        /// <summary>
        /// The setter stores the value, but nothing in this logger reads it.
        /// </summary>
        public bool UseEncryption { get; set; }
        public void AddTarget(Target target, LoggingRule loggingRule) { }
        public void LogMessage(LogLevel level, string text, string fileName = "", params object[] args) { }
        public Task LogInfoAsync(string text) => Task.CompletedTask;
        public void LogEvent(string text) { }
        public void LogEvent(string text, Dictionary<string, object> properties) { }
        public void LogException(LogLevel level, Exception ex) { }
        public Guid StartTimedEvent() => Guid.NewGuid();
        public void CompleteTimedEvent(Guid eventId, string text, Dictionary<string, object> properties = null) { }
        public Task RunTimedEvent(Func<Task> func, string eventText, Dictionary<string, object> properties = null) => func();
        public Task<T> RunTimedEvent<T>(Func<Task<T>> func, string eventText, Dictionary<string, object> properties = null) => func();
        public void AddOrReplaceEventProperty(string name, object value) { }
        public void RemoveEventProperty(string name) { }
        public string EncryptWithLogFileKey(string plainText) => plainText;
    }
}
