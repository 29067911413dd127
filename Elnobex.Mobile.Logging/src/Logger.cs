/*
 * Front-end logger that sends each message to the file logger and each event or serious exception
 * to the remote logger. Most calls start a Task.Run and return at once, so the caller never sees
 * the work's exceptions or its ordering. Two locked dictionaries hold shared state across threads.
 * One maps timed-event ids to start times. The other holds properties merged into every event,
 * where keys passed by the caller take precedence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog.Config;
using NLog.Targets;

namespace Elnobex.Mobile.Logging
{
    internal class Logger : ILogger
    {
        private readonly IFileLogger _fileLogger;
        private readonly IRemoteLogger _remoteLogger;

        /// <summary>
        /// Plain dictionaries that are read and changed from thread-pool tasks, so every access
        /// locks on the dictionary itself.
        /// </summary>
        private readonly Dictionary<Guid, DateTimeOffset> _eventStartTimes
            = new Dictionary<Guid, DateTimeOffset>();

        /// <summary>
        /// Shared properties added to each event's property set; guarded by locking on this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<string, object> _sharedEventProperties = new Dictionary<string, object>();

        public Logger(IFileLogger fileLogger, IRemoteLogger remoteLogger)
        {
            _fileLogger = fileLogger;
            _remoteLogger = remoteLogger;
        }

        public bool UseEncryption
        {
            get => _fileLogger.UseEncryption;
            set => _fileLogger.UseEncryption = value;
        }

        public void AddTarget(Target target, LoggingRule loggingRule)
        {
            _fileLogger.AddTarget(target, loggingRule);
        }

        /// <summary>
        /// Fire-and-forget: lines from separate calls can reach the file in any order.
        /// </summary>
        public void LogMessage(LogLevel level, string text, string fileName = "", params object[] args)
        {
            Task.Run(() =>
            {
                _fileLogger.LogMessage(level, text, fileName, args);
            });
        }

        /// <summary>
        /// Unlike LogMessage, this writes synchronously on the calling thread and returns an
        /// already-completed task.
        /// </summary>
        public Task LogInfoAsync(string text)
        {
            _fileLogger.LogMessage(LogLevel.Info, text);
            return Task.CompletedTask;
        }

        public void LogEvent(string text)
        {
            LogEvent(text, null);
        }

        public void LogEvent(string text, Dictionary<string, object> properties)
        {
            Task.Run(async () =>
            {
                var combinedProperties = new Dictionary<string, object>();
                // The caller's properties are copied first, and CombineDictionaries never
                // overwrites. So if both the caller and the shared set hold "user", the caller's
                // value is the one logged.
                CombineDictionaries(properties, combinedProperties);
                // The shared properties are read inside the task, so a property changed just after
                // LogEvent returns may still appear in this event.
                lock (_sharedEventProperties)
                {
                    CombineDictionaries(_sharedEventProperties, combinedProperties);
                }

                _fileLogger.LogEvent(text, combinedProperties);
                await _remoteLogger.LogEventAsync(text, ConvertObjectDictionaryToStringDictionary(combinedProperties));
            });
        }

        public void LogException(LogLevel level, Exception ex)
        {
            Task.Run(async () =>
            {
                _fileLogger.LogException(level, ex);
                // Only Error and Fatal, with their aliases, reach the remote logger; lower levels
                // go to the file only.
                if ((int) level >= (int) LogLevel.Error)
                {
                    await _remoteLogger.LogExceptionAsync(ex);
                }
            });
        }

        public Guid StartTimedEvent()
        {
            var guid = Guid.NewGuid();
            lock (_eventStartTimes)
            {
                _eventStartTimes.Add(guid, DateTimeOffset.UtcNow);
            }
            return guid;
        }

        /// <summary>
        /// Unknown or already-removed ids are ignored silently.
        /// </summary>
        public void CompleteTimedEvent(Guid eventId, string text, Dictionary<string, object> properties = null)
        {
            TimeSpan duration;
            lock (_eventStartTimes)
            {
                if (!_eventStartTimes.ContainsKey(eventId))
                {
                    return;
                }

                // For example, an event started at 10.000s and completed at 10.250s gives a
                // "duration" of 250 ms.
                duration = DateTimeOffset.UtcNow - _eventStartTimes[eventId];
            }

            // "duration" is added first, so a caller or shared property with that key cannot
            // replace it.
            var combinedProperties = new Dictionary<string, object>
                {{"duration", duration.TotalMilliseconds}};

            CombineDictionaries(properties, combinedProperties);
            // Here the shared properties are read before the task starts, unlike in LogEvent.
            lock (_sharedEventProperties)
            {
                CombineDictionaries(_sharedEventProperties, combinedProperties);
            }

            Task.Run(async () =>
            {
                _fileLogger.LogEvent(text, combinedProperties);
                await _remoteLogger.LogEventAsync(text, ConvertObjectDictionaryToStringDictionary(combinedProperties));
                // The id is removed only after the remote send finishes, so if that send throws,
                // the start time stays in the dictionary.
                lock (_eventStartTimes)
                {
                    _eventStartTimes.Remove(eventId);
                }
            });
        }

        /// <summary>
        /// If func throws, CompleteTimedEvent is skipped and no event is logged for this id.
        /// </summary>
        public async Task RunTimedEvent(Func<Task> func, string eventText, Dictionary<string, object> properties = null)
        {
            var id = StartTimedEvent();

            await func();

            CompleteTimedEvent(id, eventText, properties);
        }

        public async Task<T> RunTimedEvent<T>(Func<Task<T>> func, string eventText,
            Dictionary<string, object> properties = null)
        {
            var id = StartTimedEvent();

            var obj = await func();

            CompleteTimedEvent(id, eventText, properties);

            return obj;
        }

        public void AddOrReplaceEventProperty(string name, object value)
        {
            // One lock spans the check and the write, so concurrent callers cannot both add the
            // same key.
            lock (_sharedEventProperties)
            {
                if (!_sharedEventProperties.ContainsKey(name))
                {
                    _sharedEventProperties.Add(name, value);
                }
                else
                {
                    _sharedEventProperties[name] = value;
                }
            }
        }

        public void RemoveEventProperty(string name)
        {
            lock (_sharedEventProperties)
            {
                _sharedEventProperties.Remove(name);
            }
        }

        /// <summary>
        /// Only keys missing from the target are added, so values already in the target win; a null
        /// on either side makes this a no-op.
        /// </summary>
        private static void CombineDictionaries(Dictionary<string, object> from, IDictionary<string, object> to)
        {
            if (from == null || to == null)
            {
                return;
            }

            foreach (var key in from.Keys)
            {
                if (!to.ContainsKey(key))
                {
                    to.Add(key, from[key]);
                }
            }
        }

        private static Dictionary<string, string> ConvertObjectDictionaryToStringDictionary(Dictionary<string, object> objectDictionary)
        {
            var dictionary = new Dictionary<string, string>();

            if (objectDictionary == null)
            {
                return dictionary;
            }

            foreach (var key in objectDictionary.Keys)
            {
                if (key != null)
                {
                    // Null values are sent as the text "null", and other values use their
                    // ToString() result.
                    var value = objectDictionary[key] == null ? "null" : objectDictionary[key].ToString();
                    dictionary.Add(key, value);
                }
            }

            return dictionary;
        }

        public string EncryptWithLogFileKey(string plainText)
        {
            return _fileLogger.EncryptWithLogFileKey(plainText);
        }
    }
}
