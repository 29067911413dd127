/*
 * Sends log text to an external Android content provider by inserting one row per message under
 * the "log" path of the shared authority. Exception and message logging both end in that single
 * insert helper. Exceptions at Error level or higher also go to a remote logger that the
 * constructor fetches once from the Xamarin.Forms dependency service. Insert failures are caught
 * and written only to debug output, so logging never throws back into the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Elnobex.Mobile.Logging;
using NLog.Config;
using NLog.Targets;
using Xamarin.Forms;
using Debug = System.Diagnostics.Debug;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Payment.Droid.SmartPodLogger))]

namespace Elnobex.Mobile.Payment.Droid
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SmartPodLogger : ILogger
    {
        /// <summary>
        /// Same authority string as the payment data provider, so both classes address the same
        /// external provider.
        /// </summary>
        public const string ContentProviderAuthority = "com.elnobex.smartpod.mobilepayments";

        private readonly ContentResolver _contentResolver;
        private readonly IRemoteLogger _remoteLogger;

        /// <summary>
        /// Both handles are captured once here, so any remote logger must be registered with the
        /// dependency service before this logger is constructed.
        /// </summary>
        public SmartPodLogger()
        {
            _contentResolver = Android.App.Application.Context.ContentResolver;
            _remoteLogger = DependencyService.Get<IRemoteLogger>();
        }

        public bool UseEncryption { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public void AddOrReplaceEventProperty(string name, object value) => throw new NotImplementedException();

        public void CompleteTimedEvent(Guid eventId, string text, Dictionary<string, object> properties = null) => throw new NotImplementedException();

        public string EncryptWithLogFileKey(string plainText) => throw new NotImplementedException();

        public void LogEvent(string text) => throw new NotImplementedException();

        public void LogEvent(string text, Dictionary<string, object> properties) => throw new NotImplementedException();

        /// <summary>
        /// The provider row holds the full ex.ToString() text, including the stack trace. The
        /// remote logger receives the exception object, and only when the level is Error or above.
        /// </summary>
        public void LogException(LogLevel level, Exception ex)
        {
            LogMessageViaContentProvider(level, ex.ToString());
            if (level >= LogLevel.Error)
                _remoteLogger.LogException(ex);
        }

        /// <summary>
        /// The caller's file path is filled in by the compiler but not used. Formatting happens
        /// only when args has items: "Paid {0}" with args [5] becomes "Paid 5", while a call with
        /// no args passes the text verbatim, so literal braces cause no FormatException.
        /// </summary>
        public void LogMessage(LogLevel level, string text, [System.Runtime.CompilerServices.CallerFilePathAttribute] string fileName = "", params object[] args)
        {
            LogMessageViaContentProvider(level, args != null && args.Any() ? string.Format(text, args) : text);
        }

        public void RemoveEventProperty(string name) => throw new NotImplementedException();

        public Task RunTimedEvent(Func<Task> func, string eventText, Dictionary<string, object> properties = null) => throw new NotImplementedException();

        public Task<T> RunTimedEvent<T>(Func<Task<T>> func, string eventText, Dictionary<string, object> properties = null) => throw new NotImplementedException();

        public Guid StartTimedEvent() => throw new NotImplementedException();

        void ILogger.AddTarget(Target target, LoggingRule loggingRule) => throw new NotImplementedException();

        Task ILogger.LogInfoAsync(string text) => throw new NotImplementedException();

        private void LogMessageViaContentProvider(LogLevel logLevel, string message)
        {
            try
            {
                var uri = Uri.Parse($"content://{ContentProviderAuthority}/log");
                var values = new ContentValues();
                // Fatal is stored as "error", and any level not listed here, such as Debug, falls
                // through to "debug".
                var logLevelString = logLevel switch
                {
                    LogLevel.Error => "error",
                    LogLevel.Fatal => "error",
                    LogLevel.Warning => "warn",
                    LogLevel.Info => "info",
                    _ => "debug",
                };
                // The provider reads the row from the columns "logLevel" and "logMessage".
                values.Put("logLevel", logLevelString);
                values.Put("logMessage", message);
                _contentResolver.Insert(uri, values);
            }
            catch (Exception ex)
            {
                // Shouldn't attempt to log this using the SmartPodLogger, because there's a chance we'll end up here repeatedly!
                Debug.WriteLine($"Error occurred logging to SmartPod content provider; only reason would be SmartPod is not installed: {ex}");
            }
        }
    }
}
