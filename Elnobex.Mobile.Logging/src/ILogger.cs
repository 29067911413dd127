/*
 * The logging interface the app uses, bound to Logger. It combines file messages, events and
 * exceptions that also go to the remote logger, timed events and shared event properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NLog.Config;
using NLog.Targets;

namespace Elnobex.Mobile.Logging
{
    public interface ILogger
    {
        bool UseEncryption { get; set; }

        void AddTarget(Target target, LoggingRule loggingRule);

        /// <summary>
        /// The CallerFilePath attribute is declared here, so only callers that hold the ILogger
        /// type get their source path filled in automatically.
        /// </summary>
        void LogMessage(LogLevel level, string text, [CallerFilePath] string fileName = "",
            params object[] args);

        Task LogInfoAsync(string text);
        void LogEvent(string text);
        void LogEvent(string text, Dictionary<string, object> properties);
        void LogException(LogLevel level, Exception ex);
        /// <summary>
        /// StartTimedEvent returns the id that CompleteTimedEvent uses to work out the elapsed
        /// time.
        /// </summary>
        Guid StartTimedEvent();
        void CompleteTimedEvent(Guid eventId, string text, Dictionary<string, object> properties = null);
        Task RunTimedEvent(Func<Task> func, string eventText, Dictionary<string, object> properties = null);
        Task<T> RunTimedEvent<T>(Func<Task<T>> func, string eventText, Dictionary<string, object> properties = null);
        /// <summary>
        /// Properties set here are added to every later event unless the event itself supplies the
        /// same key.
        /// </summary>
        void AddOrReplaceEventProperty(string name, object value);
        void RemoveEventProperty(string name);
        string EncryptWithLogFileKey(string plainText);
    }
}
