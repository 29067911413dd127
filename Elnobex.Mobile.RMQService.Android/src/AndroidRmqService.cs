/*
 * Keeps message processing alive as an Android foreground service. OnCreate takes the processor,
 * service facade and logger from the service locator and forwards the processor's
 * unexpected-response events to the facade. A start intent posts an ongoing notification whose
 * text follows the processor's state; any other intent stops the service. ProcessInBackground runs
 * the processor on the thread pool under a partial wake lock and folds overlapping requests into
 * one loop. StopProcessingInBackground cancels that loop's token and stops the processor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using AndroidX.Core.App;

using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.Mobile.RMQService.Resources;

namespace Elnobex.Mobile.RMQService.Android
{
    /// <summary>
    /// Responsible for maintaining the lifetime of <see cref="AndroidRmqService"/> when the app is in the background.
    /// </summary>
    [IntentFilter(new[] { ActionStart, ActionStop })]
    [Service(Exported = false, Enabled = true, ForegroundServiceType = ForegroundService.TypeDataSync)]
    public class AndroidRmqService : Service
    {
        // Both StartForeground and UpdateNotification use this id, so each Notify replaces the
        // foreground notification rather than adding another.
        private const int ServiceRunningNotificationId                       = 1000;
        // OnStartCommand starts work only for ActionStart; any other action, or a null intent,
        // stops the service.
        private const string ActionStart                                     = "elnobex.mobile.rmqservice.androidrmqservice.action.START";
        private const string ActionStop                                      = "elnobex.mobile.rmqservice.androidrmqservice.action.STOP";
        private const string NotificationChannelId                           = "elnobex.mobile.rmqservice.androidrmqservice.NOTIFICATION_CHANNEL";

        private IRmqProcessor _rmqProcessor;
        private IRmqService _rmqService;
        private ILogger _logger;

        // Guards StartSelf so a repeated start intent does not post the notification again or
        // subscribe the state handler twice; OnDestroy resets it.
        private bool _isRunning;

        // The ProcessInBackground calls that the running Process loop has still to serve; 0 while
        // no loop runs.
        private int _processRequestCount;

        // Replaced each time a Process loop starts; null until the first one, so an early
        // StopProcessingInBackground only calls Stop.
        private CancellationTokenSource _cancellationTokenSource;
        // Must be set before CreateNotification runs, which StartForeground ensures by creating
        // the channel first.
        private string _notificationChannelId;
        private NotificationManager _notificationManager;
        private PowerManager _powerManager;
        // A new lock is made for each pass of the Process loop and is released and disposed when
        // that pass ends.
        private PowerManager.WakeLock _wakeLock;

        /// <inheritdoc />
        public override void OnCreate()
        {
            base.OnCreate();

            _isRunning = false;

            // The service locator must already hold these registrations when Android creates the
            // service. This subscription is paired with the unsubscription in OnDestroy.
            _rmqProcessor = Elnobex.Mobile.IocContainer.IoC.ServiceLocator.Resolve<IRmqProcessor>();
            _rmqProcessor.UnexpectedResponseEvent += RmqProcessorOnUnexpectedResponseEvent;

            _rmqService = Elnobex.Mobile.IocContainer.IoC.ServiceLocator.Resolve<IRmqService>();
            _logger     = Elnobex.Mobile.IocContainer.IoC.ServiceLocator.Resolve<ILogger>();

            _notificationManager = (NotificationManager)GetSystemService(NotificationService);
            _powerManager        = (PowerManager)GetSystemService(PowerService);
        }

        // The cast requires the resolved IRmqService to be RmqServiceAndroidImp. A null Response
        // selects the overload taking the exception; otherwise the response is passed on.
        private void RmqProcessorOnUnexpectedResponseEvent(object sender, UnexpectedResponseEventArgs e)
        {
            if (e.Response == null)
            {
                ((RmqServiceAndroidImp)_rmqService).RaiseUnexpectedResponseEvent(e.Message, e.Exception);
            }
            else
            {
                ((RmqServiceAndroidImp)_rmqService).RaiseUnexpectedResponseEvent(e.Message, e.Response);
            }
        }

        public static Intent GetStartIntent(Context context)
        {
            // SetClass makes the intent explicit, which is needed to reach a service declared with
            // Exported = false.
            Intent startIntent = new Intent(ActionStart);

            startIntent.SetClass(context, typeof(AndroidRmqService));

            return startIntent;
        }

        public static Intent GetStopIntent(Context context)
        {
            Intent stopIntent = new Intent(ActionStop);

            stopIntent.SetClass(context, typeof(AndroidRmqService));

            return stopIntent;
        }

        public IBinder Binder { get; private set; }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (ActionStart.Equals(intent?.Action))
            {
                StartSelf();
            }
            else
            {
                base.StopSelf();
            }

            return StartCommandResult.Sticky;
        }

        // _isRunning is set only after StartForeground returns, so if it throws, the flag stays
        // false and a later start intent tries again.
        private void StartSelf()
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(StartSelf)} IsRunning={_isRunning}");

            if (_isRunning)
            {
                return;
            }

            StartForeground();

            _isRunning = true;
        }


        // Order matters: the builder needs the channel id, and the state handler is attached only
        // once the notification it updates has been posted.
        private void StartForeground()
        {
            try
            {
                _notificationChannelId = CreateNotificationChannel();

                Notification notification = CreateNotification(RmqProcessorState.Idle);

                base.StartForeground(ServiceRunningNotificationId, notification);

                _rmqProcessor.RmqProcessorStateChangedEvent += OnRmqProcessorStateChangedEvent;
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);

                throw;
            }
        }

        private void OnRmqProcessorStateChangedEvent(object sender, RmqProcessorStateChangedEventArgs e)
        {
            UpdateNotification(e.State);
        }

        /// <summary>
        /// Creates the notification channel.
        /// </summary>
        /// <remarks>
        ///  * Android oreo (API 26+) requires the notification channel must be registered with the Notification Manager
        /// </remarks>
        /// <returns>The notification channel identifier.</returns>
        private string CreateNotificationChannel()
        {
            // Notification channels exist only from API 26. Earlier versions register nothing and
            // get string.Empty back.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return string.Empty;
            }

            // Low importance lets the ongoing notification appear without making a sound.
            NotificationChannel channel = new NotificationChannel(NotificationChannelId,
                                                                  Strings.MessagingServiceTitle,
                                                                  NotificationImportance.Low);
            _notificationManager?.CreateNotificationChannel(channel);

            return channel.Id;
        }

        private Notification CreateNotification(RmqProcessorState rmqProcessorState)
        {
            // Any state without its own case, Idle included, shows the idle text; for example,
            // Stopping shows MessagingServiceStopping.
            string message = rmqProcessorState switch
                             {
                                 RmqProcessorState.Busy     => Strings.MessagingServiceBusy,
                                 RmqProcessorState.Stopping => Strings.MessagingServiceStopping,
                                 RmqProcessorState.Stopped  => Strings.MessagingServiceStopped,
                                 _                          => Strings.MessagingServiceIdle
                             };

            using NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this, _notificationChannelId);

            // SetOngoing keeps the user from swiping the notification away while the service runs.
            return notificationBuilder.SetSmallIcon(Resource.Drawable.ic_notification_elnobex)
                                      .SetContentTitle(Strings.MessagingServiceTitle)
                                      .SetContentText(message)
                                      .SetOngoing(true)
                                      .Build();
        }

        private void UpdateNotification(RmqProcessorState rmqProcessorState)
        {
            Notification notification = CreateNotification(rmqProcessorState);

            // If the manager could not be obtained in OnCreate, the update is skipped without an
            // error.
            _notificationManager?.Notify(ServiceRunningNotificationId, notification);
        }

        public override bool StopService(Intent name)
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(AndroidRmqService)}, {nameof(StopService)}()");

            return base.StopService(name);
        }

        public override void OnDestroy()
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(AndroidRmqService)}, {nameof(OnDestroy)}()");

            // The Process loop is not cancelled here; it keeps running until the processor
            // returns.
            _isRunning = false;

            // Unsubscribed so the processor, which outlives this service, no longer calls
            // UpdateNotification or forwards its errors through a destroyed instance.
            _rmqProcessor.RmqProcessorStateChangedEvent -= OnRmqProcessorStateChangedEvent;
            _rmqProcessor.UnexpectedResponseEvent -= RmqProcessorOnUnexpectedResponseEvent;

            base.OnDestroy();
        }

        public override IBinder OnBind(Intent intent)
        {
            // Each bind replaces Binder with a new RmqServiceBinder over this instance.
            this.Binder = new RmqServiceBinder(this);

            return this.Binder;
        }

        public void ProcessInBackground()
        {
            // Returns at once; the whole loop runs on a thread-pool thread.
            Task.Run(() =>
            {
                _logger.LogMessage(LogLevel.Info, $"{nameof(ProcessInBackground)} RmqProcessorState={_rmqProcessor.State}");

                // Only the call that finds no loop running starts one, in the same step as it
                // counts itself; any other call only nudges the loop with Notify, so a second call
                // never starts a second Process loop or a second wake lock.
                if (Interlocked.Increment(ref _processRequestCount) > 1)
                {
                    _rmqProcessor.Notify();

                    return;
                }

                // The old source is replaced because a source cancelled by
                // StopProcessingInBackground stays cancelled and would end the new loop at once.
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();

                // The loop ends only where no call came in during its last pass, after its wake lock
                // is released, so a message queued just as a pass ends is still sent.
                do
                {
                    // Calls made during a pass raise the count above 1, say to 3. The loop's end
                    // check then fails, and this line sets the count back to 1, so any number of
                    // calls during one pass causes just one more pass.
                    Interlocked.Exchange(ref _processRequestCount, 1);

                    try
                    {
                        // If no PowerManager was obtained, no lock is taken and Process still
                        // runs.
                        _wakeLock = _powerManager?.NewWakeLock(WakeLockFlags.Partial | WakeLockFlags.AcquireCausesWakeup, nameof(AndroidRmqService));
                        _wakeLock?.Acquire();

                        // Blocks until the processor returns or the token is cancelled.
                        _rmqProcessor.Process(_cancellationTokenSource.Token);
                    }
                    catch (Exception e)
                    {
                        // The error is logged but not rethrown, so the end check still runs and
                        // resets the count to 0. Otherwise the count would stay above 0, and every
                        // later call would only Notify with no loop running.
                        _logger.LogException(LogLevel.Error, e);
                        _logger.LogMessage(LogLevel.Info, $"{nameof(ProcessInBackground)}Error : {e.Message} RmqProcessorState={_rmqProcessor.State}");
                    }
                    finally
                    {
                        // Releasing a wake lock that is not held throws, so the lock is released
                        // only while it is held.
                        if (_wakeLock is { IsHeld: true })
                        {
                            _wakeLock.Release();
                        }

                        _wakeLock?.Dispose();
                    }
                }
                while (Interlocked.CompareExchange(ref _processRequestCount, 0, 1) != 1);
            });
        }

        public void StopProcessingInBackground()
        {
            Task.Run(() =>
            {
                _logger.LogMessage(LogLevel.Info, $"{nameof(StopProcessingInBackground)} RmqProcessorState={_rmqProcessor.State}");

                // A stop that is already under way or finished is not repeated, so Cancel and Stop
                // each run once per stop.
                if (_rmqProcessor.State == RmqProcessorState.Stopped ||
                    _rmqProcessor.State == RmqProcessorState.Stopping)
                {
                    return;
                }

                // The token is cancelled before Stop is called, so a blocked Process sees the
                // cancellation; the loop then ends through its own count check.
                _cancellationTokenSource?.Cancel();

                _rmqProcessor.Stop();
            });
        }
    }
}
