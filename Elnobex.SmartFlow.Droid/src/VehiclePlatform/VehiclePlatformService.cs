/*
 * An Android started service that keeps the vehicle platform connection alive in the foreground.
 * OnCreate shows an ongoing notification built from the static Notification properties, which must
 * be set before the service starts. A start-monitoring action launches a loop. The loop checks the
 * resolved IVehiclePlatformController at configured intervals, calls Connect while it is
 * disconnected and waits longer after each failed check. A stop-monitoring action cancels that
 * loop, which then stops the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;

using AndroidX.Core.App;

using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.VehiclePlatform;
using Elnobex.SmartFlow.Exceptions;

namespace Elnobex.SmartFlow.Droid.VehiclePlatform
{
    [Service]
    public class VehiclePlatformService : Service
    {
        public const int ServiceRunningNotificationId = 10001;
        public const string ActionStartMonitoring = "Elnobex.SmartFlow.Droid.VehiclePlatformService_ACTION_START_MONTIORING";
        public const string ActionStopMonitoring = "Elnobex.SmartFlow.Droid.VehiclePlatformService_ACTION_STOP_MONITORING";
        private const int DefaultConnectionCheckIntervalSeconds = 60;

        private readonly ILogger _logger;
        private readonly IVehiclePlatformController _vehiclePlatformController;
        private CancellationTokenSource _cancellationTokenSource;

        public static string NotificationChannelId { get; set; }
        public static string NotificationChannelName { get; set; }
        public static string NotificationTitle { get; set; }
        public static string NotificationText { get; set; }
        public static PendingIntent NotificationIntent { get; set; }

        public VehiclePlatformService()
        {
            _vehiclePlatformController = IoC.ServiceLocator.Resolve<IVehiclePlatformController>();
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public override IBinder OnBind(Intent intent)
        {
            // Binding is refused; the service is driven only by start intents and their actions.
            throw new InvalidOperationException("This is not a bound service.");
        }

        public override void OnCreate()
        {
            _logger.LogMessage(LogLevel.Info, nameof(OnCreate));
            // Foreground setup errors are logged and rethrown, so a missing channel ID or name
            // makes service creation fail.
            SetServiceToRunInForeground();
            base.OnCreate();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A null intent, which a sticky restart delivers, starts no loop here.
            if (intent == null)
            {
                return StartCommandResult.RedeliverIntent;
            }

            _logger.LogMessage(LogLevel.Info, $"{nameof(OnStartCommand)} Action={intent.Action}");
            // Unknown actions and the stop action return NotSticky; only a start makes the service
            // sticky.
            var result = StartCommandResult.NotSticky;

            switch (intent.Action)
            {
                case ActionStartMonitoring:
                    result = StartCommandResult.Sticky;
                    // Each start cancels the previous loop before creating a new token source, so
                    // only one loop runs at a time.
                    _cancellationTokenSource?.Cancel();
                    _cancellationTokenSource = new CancellationTokenSource();
                    // Not awaited: the loop runs on its own and this method returns at once.
                    StartMonitoring(_cancellationTokenSource.Token);
                    break;
                case ActionStopMonitoring:
                    StopMonitoring();
                    break;
            }

            return result;
        }

        private void SetServiceToRunInForeground()
        {
            try
            {
                var channelId = CreateNotificationChannel();
                using var notificationCompatBuilder = new NotificationCompat.Builder(this, channelId);
                var notification = notificationCompatBuilder.SetSmallIcon(2131165340)
                                                            .SetContentTitle(NotificationTitle)
                                                            .SetContentText(NotificationText)
                                                            .SetContentIntent(NotificationIntent)
                                                            .SetOngoing(true)
                                                            .Build();
                StartForeground(ServiceRunningNotificationId, notification);
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
                throw;
            }
        }

        private string CreateNotificationChannel()
        {
            if (string.IsNullOrEmpty(NotificationChannelId))
            {
                throw new ArgumentException("NotificationChannelId is required.");
            }

            if (string.IsNullOrEmpty(NotificationChannelName))
            {
                throw new ArgumentException("NotificationChannelName is required.");
            }

            var notificationChannelId = string.Empty;

            // Below Android 8.0 no channel is created, and an empty channel ID goes to the
            // builder.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel(NotificationChannelId,
                    NotificationChannelName, NotificationImportance.Low);
                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager?.CreateNotificationChannel(notificationChannel);
                notificationChannelId = notificationChannel.Id;
            }

            return notificationChannelId;
        }

        private async Task StartMonitoring(CancellationToken token)
        {
            System.Collections.Generic.List<int> checkIntervals = new System.Collections.Generic.List<int>();
            try
            {
                // Each comma-separated value is in seconds and is converted to milliseconds. One
                // bad entry drops the whole list and the 60-second default is used. E.g. "30,
                // 10,60" gives 30000, 10000, 60000.
                checkIntervals.AddRange(_vehiclePlatformController.VehiclePlatformOptions.ConnectionCheckIntervalsSeconds.Split(',').Select(x => int.Parse(x.Trim()) * 1000).ToArray());
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Warn, ex);
                checkIntervals.Add(DefaultConnectionCheckIntervalSeconds * 1000);
            }


            // Sorted ascending, so the example becomes 10000, 30000, 60000 and the waits grow
            // after each failed check.
            checkIntervals.Sort();
            var index = 0;
            var wasDisconnected = false;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(checkIntervals[index], token);
                    if (_vehiclePlatformController.IsConnected)
                    {
                        if (wasDisconnected)
                        {
                            _logger.LogMessage(LogLevel.Info, "Connected");
                            wasDisconnected = false;
                        }
                        // A connected check resets the backoff to the shortest interval.
                        index = 0;
                        continue;
                    }
                    _logger.LogMessage(LogLevel.Info, "Disconnected - attempting to connect...");
                    _vehiclePlatformController.Connect();
                    wasDisconnected = true;
                }
                catch (VehiclePlatformException ex)
                {
                    // A failed Connect is logged, and the loop still moves on to the next, longer
                    // interval.
                    _logger.LogException(LogLevel.Warn, ex);
                }
                catch(OperationCanceledException ex)
                {
                    _logger.LogException(LogLevel.Warn, ex);
                    // Cancellation skips the index step, and the while condition then ends the
                    // loop.
                    continue;
                }
                
                // The index stops at the last entry, so the longest interval repeats while the
                // platform stays disconnected.
                if (index + 1 < checkIntervals.Count)
                {
                    index++;
                }
            }

            // The service stops itself only after a stop request has cancelled the current loop.
            if (token == _cancellationTokenSource?.Token)
            {
                // A loop cancelled by a newer start no longer matches the current token source, so
                // it exits without stopping the service.
                StopSelf();
            }
        }

        private void StopMonitoring()
        {
            // Only cancels; the loop stops the service once it sees the cancellation.
            _cancellationTokenSource?.Cancel();
        }
    }
}
