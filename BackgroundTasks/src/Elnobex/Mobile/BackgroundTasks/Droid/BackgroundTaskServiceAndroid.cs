/*
 * Schedules and cancels a repeating alarm that sends a broadcast to AlarmReceiver once per
 * PollingInterval of elapsed realtime. It is registered as a Xamarin.Forms dependency for
 * IBackgroundTaskService. StartPolling and StopPolling share the _isRunning flag, so repeated
 * calls do nothing. Both methods build a PendingIntent from the same context, request code 1 and
 * AlarmReceiver intent, so the Cancel call targets the alarm that StartPolling registered.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using BackgroundTasks;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.BackgroundTasks.Droid.BackgroundTaskServiceAndroid))]
namespace Elnobex.Mobile.BackgroundTasks.Droid
{
    using global::BackgroundTasks;

    [Service]
    public class BackgroundTaskServiceAndroid: IBackgroundTaskService
    {
        /// <summary>
        /// The value is in milliseconds: 60000 is one minute, used both as the first delay and as
        /// the repeat interval.
        /// </summary>
        private const long PollingInterval = 60000;
        private readonly ILogger _logger;
        /// <summary>
        /// This flag stops this instance from scheduling twice, or from cancelling when it never
        /// started.
        /// </summary>
        private bool _isRunning;

        public const int ServiceRunningNotificationId = 10002;

        /// <summary>
        /// These are fixed values: background work is always reported as available, and the app is
        /// reported as never in the background.
        /// </summary>
        public bool BackgroundServiceIsAvailable => true;
        public bool AppIsInBackground => false;

        /// <summary>
        /// These static settings are shared by all instances; this class only stores them.
        /// </summary>
        public static string NotificationChannelId { get; set; }
        public static string NotificationChannelName { get; set; }
        public static string NotificationTitle { get; set; }
        public static string NotificationText { get; set; }
        public static PendingIntent NotificationIntent { get; set; }

        public BackgroundTaskServiceAndroid()
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public void StartPolling()
        {
            _logger.LogMessage(LogLevel.Trace, nameof(StartPolling));

            if(_isRunning)
                return;

            _isRunning = true;

            var pollingIntent = new Intent(Application.Context, typeof(AlarmReceiver));

            PendingIntent pi = null;
            // From API 31, a PendingIntent must state its mutability, so Immutable is added there.
            // UpdateCurrent reuses the existing PendingIntent for request code 1.
            if ((int)Build.VERSION.SdkInt >= 31) {
                pi = PendingIntent.GetBroadcast(Application.Context, 1, pollingIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
            } else {
                pi = PendingIntent.GetBroadcast(Application.Context, 1, pollingIntent, PendingIntentFlags.UpdateCurrent);
            }
            var am = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
            // An ElapsedRealtime alarm does not wake the device. The first alarm fires at now plus
            // 60000 ms and then repeats every 60000 ms.
            am.SetRepeating(AlarmType.ElapsedRealtime, SystemClock.ElapsedRealtime() + PollingInterval, PollingInterval, pi);
        }

        /// <summary>
        /// Stops the synchronisation service
        /// </summary>
        public void StopPolling()
        {
            _logger.LogMessage(LogLevel.Trace, nameof(StopPolling));

            // Cancelling happens only if this instance started polling.
            if(!_isRunning)
                return;
            
            _isRunning = false;

            var pollingIntent = new Intent(Application.Context, typeof(AlarmReceiver));
            PendingIntent pi = null;
            if ((int)Build.VERSION.SdkInt >= 31) {
                // NoCreate looks up the existing PendingIntent instead of creating a new one.
                pi = PendingIntent.GetBroadcast(Application.Context, 1, pollingIntent, PendingIntentFlags.Immutable | PendingIntentFlags.NoCreate);
            } else {
                pi = PendingIntent.GetBroadcast(Application.Context, 1, pollingIntent, PendingIntentFlags.NoCreate);
            }
            var am = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
            am.Cancel(pi);
        }
    }
}
