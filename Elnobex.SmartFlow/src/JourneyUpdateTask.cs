/*
 * Polls the office for messages about the driver, this device and the running journey, then works
 * through each pending journey update in turn. An update for another journey is rejected at once,
 * while one for the running journey goes to a new JourneyUpdate whose result picks what follows: a
 * rejection when nothing was applied, nothing more after a reset, or otherwise notifications, an
 * alert and an acknowledgement. The notification id and tag are shared between showing and
 * cancelling the system notification. Any exception while fetching or handling is logged and ends
 * the run, so later updates in the same message are not handled in that run.
 */
namespace Elnobex.SmartFlow
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Mobile.Core.Alerts;
    using Mobile.Core.Notifications;
    using Mobile.BackgroundTasks;
    using Mobile.Device.DeviceInformation;
    using Mobile.IocContainer.IoC;
    using Mobile.Logging;
    using SmartFlow.Communications.TmcService;
    using SmartFlow.Communications.TmcService.DataConverter;
    using SmartFlow.Data.SmartFlow;
    using SmartFlow.Notifications;
    using SmartFlow.Senders;
    using SmartFlow.Workflows;
    using Xamarin.Forms;
    using Device = Xamarin.Forms.Device;

    /// <summary>
    /// A background task that runs every RunInterval while a journey is in progress, and handles
    /// each pending journey update from the office.
    /// </summary>
    public class JourneyUpdateTask : BackgroundTask
    {
        private readonly ISmartflowApp _app;
        private readonly INotificationService _notificationService;
        private readonly ITmcClient _tmcClient;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ILogger _logger;
        private readonly IAlertService _alertService;
        private readonly IPlatformNotificationService _platformNotificationService;

        /// <summary>
        /// The same tag names both the in-app notification type and the system notification, so
        /// RemoveNotificationsByType and the platform notification refer to the same kind of entry.
        /// </summary>
        public const string NotificationTag = "JourneyUpdate";
        /// <summary>
        /// A fixed id is used so that Cancel removes the notification that
        /// DisplayPlatformNotification showed; a second update replaces rather than adds to it, as
        /// far as the platform keys notifications by id.
        /// </summary>
        public const int JourneyUpdateNotificationId = 1;

        /// <summary>
        /// All services are resolved here from the service locator, so they must be registered
        /// before the task is built.
        /// </summary>
        public JourneyUpdateTask(string taskId, int runIntervalSeconds)
        {
            Id = taskId;
            RunInterval = TimeSpan.FromSeconds(runIntervalSeconds);
            _app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            _notificationService = IoC.ServiceLocator.Resolve<INotificationService>();
            _tmcClient = IoC.ServiceLocator.Resolve<ITmcClient>();
            _deviceInfo = IoC.ServiceLocator.Resolve<IDeviceInfo>();
            _alertService = IoC.ServiceLocator.Resolve<IAlertService>();
            _platformNotificationService = IoC.ServiceLocator.Resolve<IPlatformNotificationService>();
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public override async Task Run(ApplicationState appState, CancellationToken cancellationToken)
        {
            _logger.LogMessage(LogLevel.Information, "JourneyUpdateTask_Run() - at " + DateTime.UtcNow);

            // Nothing happens unless a JourneyFlow is active and a journey is loaded.
            var isValidTask = (_app.CurrentWorkflow is JourneyFlow && _app.TmcUserSession.JourneyFlowData.Journey != null);
            // This check sits outside the try block and guards the journey read on the next line,
            // which would otherwise throw with no journey loaded.
            if (!isValidTask) return;

            _logger.LogMessage(LogLevel.Information, "JourneyUpdateTask_Run() - checking for updates to journey " + _app.TmcUserSession.JourneyFlowData.Journey.JourneyId);
            try
            {
                var journeyData = _app.TmcUserSession.JourneyFlowData.Journey;
                var driverId = _app.TmcUserSession.Driver.Id;

                var message = await _tmcClient.GetAllMessages(driverId, _deviceInfo.DeviceId(), journeyData.JourneyId);

                // Each of a null message, a null list and an empty list ends the run quietly with
                // only a log line.
                if (message == null || message.journeyUpdates == null || message.journeyUpdates.Count == 0)
                {
                    _logger.LogMessage(LogLevel.Information, "JourneyUpdateTask_Run() - No journey updates available");
                    return;
                }

                await HandleJourneyUpdates(appState, message);
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }
        }

        private async Task HandleJourneyUpdates(ApplicationState appState, TMCRWSRequestMeta.Core.ResponseObjects.Message message)
        {
            // Updates are awaited one at a time, so each one sees the journey as left by the one
            // before it.
            foreach (var ju in message.journeyUpdates)
            {
                _logger.LogMessage(LogLevel.Information, $"JourneyUpdateTask_Run() - Journey update available for journeyId ({ju.journeyID}), updateId ({ju.updateID})");

                // Updates for any journey other than the running one are rejected without being
                // fetched.
                if (ju.journeyID != _app.TmcUserSession.JourneyFlowData.Journey.JourneyId)
                {
                    await new JourneyUpdateSender().FailJourneyUpdate(ju.journeyID.ToString(), ju.updateID.ToString(), DateTime.UtcNow);
                }
                else
                {
                    // A new JourneyUpdate is made for each update because it holds that update's
                    // ids and is meant for one use.
                    var updater = new JourneyUpdate(ju, new TmcObjectToDataConverter());
                    var result = await updater.Process();

                    // When nothing was applied, the whole update is rejected. Individual stops
                    // were already rejected inside Process.
                    if (!result.HasUpdatedJourney)
                    {
                        await new JourneyUpdateSender().FailJourneyUpdate(ju.journeyID.ToString(), ju.updateID.ToString(), DateTime.UtcNow);
                    }
                    else if (!result.IsReset)
                    {
                        // This runs before the main-thread block, so a backgrounded app gets its
                        // system notification without waiting for the alert to be dismissed.
                        DisplayPlatformNotification(appState, result.IsCritical);

                        // Updates UI / services. Must be on main thread.
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            // The in-app notification points at the journey id, not at the update
                            // id.
                            var notification = new Notification
                            {
                                NotificationType = NotificationTag,
                                NotificationTarget = ju.journeyID.ToString()
                            };
                            _notificationService.AddNotification(notification);

                            // Critical updates use a different alert text, matching the body
                            // chosen for the system notification.
                            if (result.IsCritical)
                            {
                                await _alertService.DisplayOKAlert(string.Empty, Strings.CriticalJourneyUpdateReceived);
                            }
                            else
                            {
                                await _alertService.DisplayOKAlert(string.Empty, Strings.JourneyUpdateReceived);
                            }

                            // The driver has seen the update once the alert is dismissed.
                            await _tmcClient.AcknowledgeJourneyUpdate(ju.journeyID.ToString(), ju.updateID.ToString(), DateTime.UtcNow);

                            // The system notification is cancelled only once the driver has
                            // dismissed the in-app alert.
                            _platformNotificationService.Cancel(JourneyUpdateNotificationId);

                            // A non-critical update clears the journey-update notifications and
                            // opens the journey information flow. A critical update keeps its
                            // notification.
                            if (!result.IsCritical)
                            {
                                _notificationService.RemoveNotificationsByType(NotificationTag);
                                // The flow is built through the service locator each time, and
                                // pushing it is the last step, after the acknowledgement has been
                                // sent.
                                var journeyInformationFlow = IoC.ServiceLocator.Resolve<WorkflowBuilder>().CreateJourneyInformationFlow();
                                _app.PushWorkflow(journeyInformationFlow, true);
                            }
                        });
                    }
                }
            }
        }

        private void DisplayPlatformNotification(ApplicationState appState, bool isCritical)
        {
            // A system notification is shown only when the app is not in the foreground.
            if (appState == ApplicationState.Foreground)
            {
                return;
            }

            // For example, a non-critical update in the background shows the title JourneyUpdate
            // with the JourneyUpdateReceived text, while a critical one swaps in the critical
            // text.
            var messageBody = Strings.JourneyUpdateReceived;

            if (isCritical)
            {
                messageBody = Strings.CriticalJourneyUpdateReceived;
            }

            // Id and Tag come from the class constants so the later Cancel call can find this
            // notification.
            var notification = new NotificationDefinition
            {
                Id = JourneyUpdateNotificationId,
                Tag = NotificationTag,
                Title = Strings.JourneyUpdate,
                Text = messageBody
            };

            // A failure to show the notification is logged so that it cannot stop the in-app alert
            // that follows.
            try
            {
                _platformNotificationService.ShowNotification(notification);
            }
            catch (Exceptions.NotificationException nex)
            {
                _logger.LogException(LogLevel.Error, nex);
            }
        }
    }
}
