/*
 * Sends app events and caught exceptions to App Center on Android, and is registered as the
 * Xamarin.Forms dependency for IRemoteLogger. Init starts App Center with Analytics and Crashes
 * and stores an optional device id in static state shared by every instance. Event overloads that
 * take properties add that id to them, and the async variants do the work synchronously and return
 * an already-completed task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Logging.Droid.AppCentreLogger))]
namespace Elnobex.Mobile.Logging.Droid
{
    [ExcludeFromCodeCoverage]
    public class AppCentreLogger : IRemoteLogger
    {
        /// <summary>
        /// Static, so an id set once by Init reaches instances created later by the dependency
        /// service.
        /// </summary>
        private static string? _deviceId;

        public static void Init(Application application, Context context, string appId, string? deviceId = null)
        {
            AppCenter.Start(appId, typeof(Analytics), typeof(Crashes));
            _deviceId = deviceId;
        }

        public void LogEvent(string text)
        {
            Analytics.TrackEvent(text);
        }

        public void LogEvent(string text, Dictionary<string, string>? properties)
        {
            // Adds to the caller's own dictionary, and Add throws if it already holds a DeviceId
            // key; a null dictionary means the id is not sent.
            if (!string.IsNullOrEmpty(_deviceId) && properties != null)
                properties.Add("DeviceId", _deviceId!);
            Analytics.TrackEvent(text, properties);
        }

        public Task LogEventAsync(string text)
        {
            LogEvent(text);
            return Task.CompletedTask;
        }

        public Task LogEventAsync(string text, Dictionary<string, string>? properties)
        {
            LogEvent(text, properties);
            return Task.CompletedTask;
        }

        public void LogException(Exception exception)
        {
            Crashes.TrackError(exception);
        }

        public Task LogExceptionAsync(Exception exception)
        {
            LogException(exception);
            return Task.CompletedTask;
        }
    }
}
