[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Printing.Droid.SmartPodLogger))]

namespace Elnobex.Mobile.Printing.Droid
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content;
    using Elnobex.Mobile.Logging;
    using NLog.Config;
    using NLog.Targets;
    using Xamarin.Forms;
    using LogLevel = Elnobex.Mobile.Logging.LogLevel;
    using Uri = Android.Net.Uri;

    /// <summary>
    /// A <see cref="ILogger"/> that can communicate with the SmartPodData application via a content provider to log messages.
    /// </summary>
    /// <remarks>
    /// NOTE: This class is excluded from code coverage because the code cannot be unit tested meaningfully.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class SmartPodLogger : ILogger
    {
        /// <summary>
        /// The authority for the SmartPodDataMobile content provider used to expose logging capability.
        /// </summary>
        public const string ContentProviderAuthority = "com.elnobex.smartpod.mobileprinting";

        private readonly ContentResolver _contentResolver;
        private readonly IRemoteLogger _remoteLogger;
        /// <summary>
        /// This dictionary is never written to in this class, because AddOrReplaceEventProperty
        /// throws, so it stays empty.
        /// </summary>
        private readonly Dictionary<string, object> _sharedEventProperties = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartPodLogger"/> class.
        /// </summary>
        public SmartPodLogger()
        {
            _contentResolver = global::Android.App.Application.Context.ContentResolver;
            // This returns null if no IRemoteLogger is registered. In that case LogEvent and
            // error-level LogException fail when they call the remote logger.
            _remoteLogger = DependencyService.Get<IRemoteLogger>();
        }

        /// <summary>
        /// Tells the device to utilize an encryption key when sending data to the Log File.
        /// </summary>
        public bool UseEncryption
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// A method that will add or update eventProperties on our logger. Only supported in Logger.
        /// </summary>
        /// <param name="name">The name of the logged property we want to update.</param>
        /// <param name="value">The value of the logged property.</param>
        public void AddOrReplaceEventProperty(string name, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Marks the timed event as complete and sends it to Log.
        /// </summary>
        /// <param name="eventId">The eventId returned from StartTimedEvent.</param>
        /// <param name="text">Event label.</param>
        /// <param name="properties">Event properties.</param>
        public void CompleteTimedEvent(Guid eventId, string text, Dictionary<string, object> properties = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Encrypts a message for the Log File using the supplied unique settings.
        /// </summary>
        /// <param name="plainText">Value that you wish to encrypt.</param>
        /// <returns>The encrypted version of that text.</returns>
        public string EncryptWithLogFileKey(string plainText)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends a log message that will be recorded as an Event.
        /// </summary>
        /// <param name="text">Log information.</param>
        public void LogEvent(string text)
        {
            LogEvent(text, null);
        }

        /// <summary>
        /// Sends a log message that will be recorded as an Event with logging context shared amongst all logs.
        /// </summary>
        /// <param name="text">Log information.</param>
        /// <param name="properties">The custom properties you wish to be passed to the event.</param>
        public void LogEvent(string text, Dictionary<string, object> properties)
        {
            // Request properties are merged first, so a request value wins over a shared value
            // with the same key.
            Dictionary<string, object> combinedProperties = new Dictionary<string, object>();

            // Combine request properties with the shared event properties if they don't already exist
            CombineDictionaries(properties, combinedProperties);
            CombineDictionaries(_sharedEventProperties, combinedProperties);

            // The content provider receives the event text followed by its properties as
            // key=value pairs.
            LogMessageViaContentProvider(LogLevel.Info, text + " " + string.Join(", ", ConvertObjectDictionaryToStringDictionary(combinedProperties).Select(p => p.Key + "=" + p.Value)));

            _remoteLogger.LogEvent(text, ConvertObjectDictionaryToStringDictionary(combinedProperties));
        }

        private void CombineDictionaries(Dictionary<string, object> from, Dictionary<string, object> to)
        {
            // A null dictionary on either side is ignored. LogEvent(text) passes null, which
            // leaves only the shared properties.
            if (from == null || to == null)
            {
                return;
            }

            // The first dictionary to add a key keeps it, and later duplicates are skipped without
            // any error.
            foreach (string fromKey in from.Keys)
            {
                if (!to.ContainsKey(fromKey))
                {
                    to.Add(fromKey, from[fromKey]);
                }
            }
        }

        private Dictionary<string, string> ConvertObjectDictionaryToStringDictionary(Dictionary<string, object> objectDictionary)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (objectDictionary == null)
            {
                return result;
            }

            foreach (string key in objectDictionary.Keys)
            {
                // Dictionary keys cannot be null, so this guard never skips an entry.
                if (key == null)
                {
                    continue;
                }

                // Null values become the literal text "null", so the remote logger never receives
                // a null value.
                string value = objectDictionary[key] == null ? "null" : objectDictionary[key].ToString();

                result.Add(key, value);
            }

            return result;
        }

        /// <summary>
        /// Sends a text log entry, based on an Exception type, with no File Name.
        /// </summary>
        /// <param name="level">Importance of the log.</param>
        /// <param name="ex">The Exception that is being logged.</param>
        public void LogException(LogLevel level, Exception ex)
        {
            // Every exception is written to the content provider whatever its level, and ex must
            // not be null.
            LogMessageViaContentProvider(level, ex.ToString());

            // Only errors and critical failures are sent to the remote logger
            if (level >= LogLevel.Error)
            {
                _remoteLogger.LogException(ex);
            }
        }

        /// <summary>
        /// Sends a text log message.
        /// </summary>
        /// <param name="level">Importance of the log.</param>
        /// <param name="text">Message you wish to log.</param>
        /// <param name="fileName">Ignore this, auto-filled by caller.</param>
        /// <param name="args">Optional format args.</param>
        public void LogMessage(LogLevel level, string text, [CallerFilePath] string fileName = "", params object[] args)
        {
            // The text is formatted only when args are given, so a message containing braces and
            // no args is sent unchanged. With args, a bad format string throws FormatException
            // from here, because this call sits outside the catch below.
            LogMessageViaContentProvider(level, args != null && args.Any() ? string.Format(text, args) : text);
        }

        /// <summary>
        /// Removes a previously added event property.
        /// </summary>
        /// <param name="name">The name of the logged property we want to remove.</param>
        public void RemoveEventProperty(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the given method and times how long it took to complete as a custom event. Useful for continually logging performance without having to refactor code.
        /// </summary>
        /// <param name="func">The method you want to time.</param>
        /// <param name="eventText">The custom event name.</param>
        /// <param name="properties">The custom properties you wish to be passed to the event.</param>
        /// <returns>A task to run the method and log the timed event.</returns>
        public Task RunTimedEvent(Func<Task> func, string eventText, Dictionary<string, object> properties = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the given method and times how long it took to complete as a custom event. Useful for continually logging performance without having to refactor code.
        /// </summary>
        /// <typeparam name="T">The return type of the task.</typeparam>
        /// <param name="func">The method you want to time.</param>
        /// <param name="eventText">The custom event name.</param>
        /// <param name="properties">The custom properties you wish to be passed to the event.</param>
        /// <returns>A task to run the method and log the timed event.</returns>
        public Task<T> RunTimedEvent<T>(Func<Task<T>> func, string eventText, Dictionary<string, object> properties = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Starts a timed event log, record a timer.
        /// </summary>
        /// <returns> Event ID for the timed event. </returns>
        public Guid StartTimedEvent()
        {
            throw new NotSupportedException();
        }

        void ILogger.AddTarget(Target target, LoggingRule loggingRule)
        {
            throw new NotSupportedException();
        }

        private void LogMessageViaContentProvider(LogLevel logLevel, string message)
        {
            try
            {
                var targetUri = Uri.Parse("content://" + ContentProviderAuthority + "/log");

                var logEntry = new ContentValues();

                // Four levels map to the provider's vocabulary. Critical is folded into "error",
                // and any other value, including ones added to LogLevel later, becomes "debug".
                logEntry.Put("logLevel", logLevel switch
                {
                    LogLevel.Critical or LogLevel.Error => "error",
                    LogLevel.Warn => "warn",
                    LogLevel.Info => "info",
                    _ => "debug"
                });

                logEntry.Put("logMessage", message);

                // A missing or failing provider throws an exception, which is discarded so that
                // logging can never break the caller.
                _contentResolver.Insert(targetUri, logEntry);
            }
            catch (Exception)
            {
                // Deliberately gobble the logging exception
            }
        }

        Task ILogger.LogInfoAsync(string text)
        {
            throw new NotSupportedException();
        }
    }
}
