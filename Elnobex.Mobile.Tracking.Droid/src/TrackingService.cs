/*
 * Runs as an Android foreground service that receives location updates while tracking is active.
 * Its configuration comes from static properties set before the service starts. The notification
 * channel, title, text and intent feed the ongoing notification that OnCreate passes to
 * StartForeground. TrackingParms supplies the provider criteria, the update limits and the
 * callbacks for a TrackingLocationListener. OnStartCommand either registers a fresh listener or,
 * when the intent carries the stop extra, removes it and stops the service.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Models;
using Application = Android.App.Application;
using ILogger = Elnobex.Mobile.Logging.ILogger;

namespace Elnobex.Mobile.Tracking.Droid
{
    [Service(Exported = false, Enabled = true, ForegroundServiceType = global::Android.Content.PM.ForegroundService.TypeLocation)]
    public class TrackingService : Service
    {
        /// <summary>
        /// StartForeground needs a non-zero id, and the same id identifies the ongoing
        /// notification.
        /// </summary>
        public const int ServiceRunningNotificationId = 10001;
        /// <summary>
        /// Only the presence of this extra is checked, so its value is never read.
        /// </summary>
        public const string StopKey = "Stop";

        public static PlatformTrackingParms? TrackingParms { get; set; }
        public static string? NotificationChannelId { get; set; }
        public static string? NotificationChannelName { get; set; }
        public static string? NotificationTitle { get; set; }
        public static string? NotificationText { get; set; }
        public static PendingIntent? NotificationIntent { get; set; }

        private readonly ILogger _logger;
        private LocationManager? _locationManager;
        private TrackingLocationListener? _locationListener;

        public TrackingService()
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public override IBinder? OnBind(Intent? intent)
        {
            // Clients reach the service only through start intents, and any attempt to bind fails.
            throw new InvalidOperationException("This is not a bound service.");
        }

        public override void OnCreate()
        {
            _logger.LogMessage(LogLevel.Debug, "OnCreate");
            // Foreground state is entered once, when the service is created, before any start
            // command is handled.
            SetServiceToRunInForeground();
            base.OnCreate();
        }

        public override StartCommandResult OnStartCommand(
            Intent? intent,
            [GeneratedEnum] StartCommandFlags flags,
            int startId)
        {
            if (intent == null)
            {
                // A null intent arrives when the system restarts a sticky service; listening starts
                // again with the parameters that are still set.
                if (TrackingParms != null)
                    StartListening();
                return StartCommandResult.RedeliverIntent;
            }

            if (!intent.HasExtra(StopKey))
            {
                _logger.LogMessage(LogLevel.Debug, "OnStartCommand - Starting Service");
                // Each start command removes the previous listener before creating a new one.
                StartListening();
                // Sticky lets the system recreate the service after it is killed and call back
                // with a null intent, which is handled above.
                return StartCommandResult.Sticky;
            }

            _logger.LogMessage(LogLevel.Debug, "OnStartCommand - Stopping Service");
            StopListening();
            StopSelf();
            // NotSticky keeps the system from restarting the service after it has stopped itself.
            return StartCommandResult.NotSticky;
        }

        private void SetServiceToRunInForeground()
        {
            try
            {
                var channelId = CreateNotificationChannel();
                using (var builder = new NotificationCompat.Builder(this, channelId))
                {
                    var notification = builder
                        .SetSmallIcon(Resource.Drawable.location_notification)
                        .SetContentTitle(NotificationTitle)
                        .SetContentText(NotificationText)
                        .SetContentIntent(NotificationIntent)
                        .SetOngoing(true)
                        .Build();
                    StartForeground(ServiceRunningNotificationId, notification);
                }
            }
            catch (Exception exception)
            {
                _logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, exception);
                // Rethrowing means a missing channel setting or a failed build makes OnCreate fail
                // instead of running without foreground state.
                throw;
            }
        }

        private string CreateNotificationChannel()
        {
            // Both names are required on every Android version, although only Android O and later
            // use them.
            if (string.IsNullOrEmpty(NotificationChannelId))
            {
                throw new ArgumentException($"{nameof(NotificationChannelId)} is required.");
            }

            if (string.IsNullOrEmpty(NotificationChannelName))
            {
                throw new ArgumentException($"{nameof(NotificationChannelName)} is required.");
            }

            // Android versions before O have no channels, so the empty id is returned and the
            // compat builder ignores it.
            var channelId = string.Empty;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Low importance shows the notification without sound.
                var channel = new NotificationChannel(NotificationChannelId, NotificationChannelName,
                    NotificationImportance.Low);
                var notificationManager = (NotificationManager?)GetSystemService(NotificationService);
                notificationManager!.CreateNotificationChannel(channel);
                channelId = channel.Id;
            }

            return channelId;
        }

        private void StartListening()
        {
            if (_locationManager == null)
            {
                _locationManager = (LocationManager?)GetSystemService(LocationService);
                // If the location service is unavailable, the call returns without listening, and
                // the next start command tries again.
                if(_locationManager == null)
                    return;
            }

            // GPS is the default. With criteria set, the best enabled provider that matches them
            // is used, and GPS is kept when none matches.
            var provider = LocationManager.GpsProvider;
            // TrackingParms must already be set, as ServiceController.StartService does before
            // sending its intent.
            if (TrackingParms!.LocationCriteria != null)
            {
                var criteria = LocationCriteriaMapper.MapToCriteria(TrackingParms.LocationCriteria);
                provider = _locationManager.GetBestProvider(criteria, true) ?? LocationManager.GpsProvider;
            }

            _logger.LogMessage(LogLevel.Debug, "StartListening - Using GPS Provider " + provider);

            if (_locationListener != null)
                _locationManager.RemoveUpdates(_locationListener);
            _locationListener = new TrackingLocationListener(TrackingParms!);
            // The interval and distance from TrackingParms are the minimum time and movement
            // between updates delivered to the listener.
            _locationManager.RequestLocationUpdates(provider,
                TrackingParms!.MinLocationUpdateIntervalMilliseconds,
                TrackingParms.MinLocationUpdateDistanceMeters,
                _locationListener);
        }

        private void StopListening()
        {
            // Does nothing if listening never started.
            if (_locationListener != null)
            {
                // Only one listener is registered at a time; the listener field is not cleared.
                _locationManager?.RemoveUpdates(_locationListener);
            }
        }
    }
}
