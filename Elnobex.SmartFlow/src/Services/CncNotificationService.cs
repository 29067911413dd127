/*
 * Receives click-and-collect notifications by running a replicator on a single channel tied to the
 * user's first site. Start runs continuous push/pull and subscribes to connectivity changes,
 * BackgroundFetch runs a one-shot pull, and Stop halts replication and detaches both event
 * sources. Both filters pass only documents whose Type matches the notification type and whose
 * Destination matches the current site. Each pulled document is wrapped with a receive time and
 * handed to the replication handler, with this service as the callback that logs a
 * delivery-latency event. While the service is started, losing connectivity pauses it, and
 * regaining connectivity resumes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Sync;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Notifications;
using Elnobex.SmartFlow.Replication;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace Elnobex.SmartFlow.Services
{
    public class CncNotificationService : ICncNotificationService, IDocumentReplicationCallback
    {
        /// <summary>
        /// The same value is both the Type a document must carry to pass the filters and the event
        /// name given to LogEvent.
        /// </summary>
        public const string NotificationType = "CnCNotification";

        private const string DefaultDatabase = "cbsg-smartflow";
        private const string DefaultUsername = "smartflow";

        private const string TypeKey = "Type";
        private const string DestinationKey = "Destination";
        /// <summary>
        /// Prefixed to the site id to form the replication channel. For example, site "S12" gives
        /// channel "MIC001-S12".
        /// </summary>
        private const string OrganisationId = "MIC001";

        private readonly ISmartflowApp _app;

        private readonly IReplicatorService _replicatorService;
        private readonly ILogger _logger;
        private readonly IHostSystemProvider _hostSystemProvider;

        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly ISecureStorageWrapper _secureStorageWrapper;
        private readonly IDocumentReplicationHandler _documentReplicationHandler;
        private readonly INotificationReceivedHandler _notificationReceivedHandler;
        /// <summary>
        /// Set only by Start. It acts as the lower bound for measured latency, so notifications
        /// raised before the service started are timed from the start instead.
        /// </summary>
        private DateTimeOffset _serviceStartDateTime;
        /// <summary>
        /// Remembers whether OnConnectivityChange is attached, so repeated Start calls do not add
        /// the handler twice.
        /// </summary>
        private bool _connectivityChangeEventEnabled;

        private HostSystem ActiveSystem => _hostSystemProvider?.GetActiveSystem();

        private string ActiveSystemId => ActiveSystem?.Id ?? string.Empty;

        /// <summary>
        /// True only when the active system's workflow id is "cnc" in any letter case and the app
        /// reports a login. A missing active system or workflow id yields false.
        /// </summary>
        private bool IsLoggedIn => ActiveSystem?.WorkflowId?.ToLowerInvariant() == "cnc" && _app.IsLoggedIn;

        /// <summary>
        /// Serialises OnDocumentReplication, so batches delivered on different threads are handed
        /// to the handler one at a time.
        /// </summary>
        private readonly object _lockObject = new object();

        public CncNotificationService(ISmartflowApp app,
            IHostSystemProvider hostSystemProvider,
            IConfigProvider configProvider,
            IReplicatorService replicatorService,
            IDocumentReplicationHandler documentReplicationHandler,
            INotificationReceivedHandler notificationReceivedHandler,
            ILogger logger)
        {
            _app = app;
            _hostSystemProvider = hostSystemProvider;

            _preferencesWrapper = configProvider.Preferences;
            _secureStorageWrapper = configProvider.SecureStorage;

            _replicatorService = replicatorService;
            _documentReplicationHandler = documentReplicationHandler;
            _notificationReceivedHandler = notificationReceivedHandler;
            _logger = logger;

            // OnConnectivityChange ignores both None and Stopped, so connectivity changes have no
            // effect until Start succeeds.
            ServiceState = NotificationServiceState.None;
        }

        public void Start()
        {
            if (!IsLoggedIn)
            {
                _logger.LogMessage(LogLevel.Debug, "Start not logged in");
                return;
            }

            _logger.LogMessage(LogLevel.Debug, "Start starting");

            try
            {
                // Recorded before replication begins, so documents arriving during StartReplicator
                // are already timed against this moment.
                _serviceStartDateTime = DateTimeOffset.UtcNow;

                // If StartReplicator throws, the steps below are skipped: the state stays as it
                // was and no connectivity handler is attached.
                StartReplicator(ReplicatorType.PushAndPull, true);

                ServiceState = NotificationServiceState.Started;

                SetConnectivityChangeEventEnabled(true);

                _logger.LogMessage(LogLevel.Debug, "Start started");
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Error, exception);
            }
        }

        public void Stop()
        {
            _logger.LogMessage(LogLevel.Debug, "Stop stopping");

            try
            {
                // The notification-received event is switched off before the replicator stops, so
                // no new notifications are raised while stopping.
                _notificationReceivedHandler.SetNotificationReceivedEventEnabled(false);

                _replicatorService.Stop();

                _logger.LogMessage(LogLevel.Debug, "Stop stopped");
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Error, exception);
            }
            finally
            {
                // Run in finally, so the connectivity handler is detached and the state becomes
                // Stopped even if stopping the replicator throws.
                SetConnectivityChangeEventEnabled(false);

                ServiceState = NotificationServiceState.Stopped;
            }
        }

        /// <summary>
        /// Starts a one-shot pull without touching ServiceState, the start time or the connectivity
        /// subscription. StartReplicator still enables the notification-received event.
        /// </summary>
        public void BackgroundFetch()
        {
            if (!IsLoggedIn)
            {
                _logger.LogMessage(LogLevel.Debug, "BackgroundFetch not logged in");
                return;
            }

            _logger.LogMessage(LogLevel.Debug, "BackgroundFetch starting");

            try
            {
                StartReplicator(ReplicatorType.Pull, false);

                _logger.LogMessage(LogLevel.Debug, "BackgroundFetch started");
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Error, exception);
            }
        }

        public NotificationServiceState ServiceState { get; private set; }

        /// <summary>
        /// Builds a new configuration on every call. The password read blocks on the async
        /// secure-storage call.
        /// </summary>
        private void StartReplicator(ReplicatorType replicatorType, bool continuous)
        {
            // Only one channel is used. With no session or site, the destination is empty and the
            // channel becomes "MIC001-".
            var channels = new List<string>
            {
                $"{OrganisationId}-{GetRequiredDestination()}"
            };

            // The database name and username fall back to the defaults and are scoped by the
            // active system id. A null replication URI becomes an empty string.
            var replicatorServiceConfiguration = new ReplicatorServiceConfiguration
            {
                ReplicationUri = _hostSystemProvider.ActiveServiceConnection.ReplicationUri ?? string.Empty,
                DatabaseName = _preferencesWrapper.Get("Replication.Database.Name", DefaultDatabase, ActiveSystemId),
                Username = _preferencesWrapper.Get("Replication.Database.Username", DefaultUsername, ActiveSystemId),
                Password = _secureStorageWrapper.GetAsync("Replication.Database.Password", ActiveSystemId).GetAwaiter().GetResult(),
                ReplicatorType = replicatorType,
                Continuous = continuous,
                Channels = channels,
                PullFilter = PullFilter,
                PushFilter = PushFilter,
                DocumentReplicationEventHandler = OnDocumentReplication,
                ReplicatorStatusChangedEventHandler = OnReplicatorStatusChanged
            };

            _logger.LogMessage(LogLevel.Debug,
                $"StartReplicator uri={replicatorServiceConfiguration.ReplicationUri} databaseName={replicatorServiceConfiguration.DatabaseName} username={replicatorServiceConfiguration.Username} replicatorType={replicatorServiceConfiguration.ReplicatorType} continuous={replicatorServiceConfiguration.Continuous} channels={JsonConvert.SerializeObject(channels)}");

            _replicatorService.Start(replicatorServiceConfiguration);

            // The notification-received event is enabled only after Start returns, so a replicator
            // that fails to start leaves it unchanged.
            _notificationReceivedHandler.SetNotificationReceivedEventEnabled(true);
        }

        /// <summary>
        /// Documents flagged exactly AccessRemoved or Deleted are never pulled. Every other
        /// document must pass IsValidDocument.
        /// </summary>
        private bool PullFilter(Document document, DocumentFlags documentFlags)
        {
            bool isPull = false;

            if (documentFlags == DocumentFlags.AccessRemoved || documentFlags == DocumentFlags.Deleted)
            {
                isPull = false;        // Ignore: These flags are for server documents - so they should never be on our documents
            }
            else
            {
                isPull = IsValidDocument(document);
            }

            _logger.LogMessage(LogLevel.Verbose,
                $"PullFilter pull={isPull} document={JsonConvert.SerializeObject(document)} documentFlags={documentFlags}");

            return isPull;
        }

        /// <summary>
        /// Push applies the same Type and Destination rule as pull but does not inspect the flags.
        /// </summary>
        private bool PushFilter(Document document, DocumentFlags documentFlags)
        {
            bool push = IsValidDocument(document);

            _logger.LogMessage(LogLevel.Verbose,
                $"PushFilter push={push} document={JsonConvert.SerializeObject(document)} documentFlags={documentFlags}");

            return push;
        }

        /// <summary>
        /// Push events are dropped. For a pull batch, every document shares one receive time taken
        /// before the loop.
        /// </summary>
        private void OnDocumentReplication(object sender, DocumentReplicationEventArgs documentReplicationEventArgs)
        {
            lock(_lockObject)
            {
                if (documentReplicationEventArgs.IsPush)
                {
                    _logger.LogMessage(LogLevel.Debug, $"OnDocumentReplication IsPush={documentReplicationEventArgs.IsPush} Ignored");
                    return;
                }

                DateTimeOffset receivedDateTime = DateTimeOffset.UtcNow;

                _logger.LogMessage(LogLevel.Debug, $"OnDocumentReplication Documents.Count={documentReplicationEventArgs.Documents.Count} receivedDateTime={receivedDateTime:O}");

                int documentsWrapped = 0;
                int documentsProcessed = 0;
                try
                {
                    // An exception stops the rest of the batch. For example, with three documents
                    // where the handler throws on the second, the log shows wrapped=2 processed=1.
                    foreach (ReplicatedDocument replicatedDocument in documentReplicationEventArgs.Documents)
                    {
                        ReplicatedDocumentWrapper wrapper = new ReplicatedDocumentWrapper(replicatedDocument, receivedDateTime);
                        documentsWrapped++;

                        _documentReplicationHandler.OnDocumentReplication<CnCNotification>(wrapper, this);
                        documentsProcessed++;
                    }
                }
                catch (Exception exception)
                {
                    _logger.LogException(LogLevel.Error, exception);
                }
                finally
                {
                    _logger.LogMessage(LogLevel.Debug, $"OnDocumentReplication documentsWrapped={documentsWrapped} documentsProcessed={documentsProcessed}");
                }
            }
        }

        /// <summary>
        /// Progress and errors are only logged, as a warning. Nothing here stops, restarts or
        /// changes ServiceState.
        /// </summary>
        private void OnReplicatorStatusChanged(object sender, ReplicatorStatusChangedEventArgs replicatorStatusChangedEventArgs)
        {
            ReplicatorStatus replicatorStatus = replicatorStatusChangedEventArgs.Status;

            _logger.LogMessage(LogLevel.Debug,
                $"OnReplicatorStatusChanged activity={replicatorStatus.Activity} progress={replicatorStatus.Progress.Completed}/{replicatorStatus.Progress.Total}");

            if (replicatorStatusChangedEventArgs.Status.Error != null)
            {
                _logger.LogException(LogLevel.Warning, replicatorStatusChangedEventArgs.Status.Error);
            }
        }

        /// <summary>
        /// The required destination is read on every call, so a change to the session's first site
        /// changes which documents pass without restarting the replicator.
        /// </summary>
        private bool IsValidDocument(Document document)
        {
            string type = document.GetString(TypeKey);
            string destination = document.GetString(DestinationKey);

            return type == NotificationType && destination == GetRequiredDestination();
        }

        /// <summary>
        /// Only the first site id counts. A null session or site list gives an empty string.
        /// </summary>
        private string GetRequiredDestination()
        {
            return _app.MicroServiceUserSession?.SiteIds?.FirstOrDefault() ?? string.Empty;
        }


        /// <summary>
        /// The raised time is the entity's creation time, or its last-update time when the
        /// notification has been escalated.
        /// </summary>
        public void OnDocumentReplicationHandled<T>(ReplicatedDocumentWrapper replicatedDocumentWrapper, EntityBase<T> replicatedEntity)
        {
            string environment = _hostSystemProvider.ActiveServiceConnection.Name;

            DateTimeOffset serviceStartDateTime = _serviceStartDateTime;
            DateTimeOffset raisedDateTime = replicatedEntity.CreatedDateTime;
            bool escalation = false;

            if (replicatedEntity is CnCNotification cnCNotification && cnCNotification.Escalated)
            {
                raisedDateTime = cnCNotification.LastUpdatedDateTimeUtc;
                escalation = cnCNotification.Escalated;
            }

            DateTimeOffset receivedDateTime = replicatedDocumentWrapper.ReceivedDateTime;

            // Latency is measured from whichever is later, the raise or the service start. Raised
            // 10:00:00, started 10:00:30, received 10:00:35 gives 5 seconds. Started 09:59:00
            // instead gives 35 seconds.
            double duration = serviceStartDateTime > raisedDateTime ? (receivedDateTime - serviceStartDateTime).TotalSeconds : (receivedDateTime - raisedDateTime).TotalSeconds;

            var notificationReceivedProperties = new Dictionary<string, object>()
            {
                { "NotificationEnvironment", environment },
                { "NotificationServiceStartDTM", $"{serviceStartDateTime:O}" },
                { "NotificationRaisedDTM", $"{raisedDateTime:O}" },
                { "NotificationReceivedDTM", $"{receivedDateTime:O}" },
                { "NotificationReceivedDuration", $"{duration}" },
                { "NotificationEscalated", $"{escalation}" },
            };

            // The same properties are written twice: once as a debug JSON line and once as a
            // structured event under the notification type.
            _logger.LogMessage(LogLevel.Debug, "Event=CnCNotification EventProperties=" + JsonConvert.SerializeObject(notificationReceivedProperties));

            _logger.LogEvent(NotificationType, notificationReceivedProperties);
        }

        /// <summary>
        /// Disabling always removes the handler. Enabling adds it only when the flag shows it is
        /// not already attached, so the subscription count stays at one.
        /// </summary>
        public void SetConnectivityChangeEventEnabled(bool enabled)
        {
            if (!enabled)
            {
                CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChange;
            }
            else if (!_connectivityChangeEventEnabled)
            {
                CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChange;
            }

            _connectivityChangeEventEnabled = enabled;
        }

        public void OnConnectivityChange(object sender, ConnectivityChangedEventArgs e)
        {
            _logger.LogMessage(LogLevel.Debug, $"OnConnectivityChange: IsConnected={e.IsConnected}");

            // Started and disconnected leads to Pause. Paused and connected leads to Resume. Every
            // other combination is ignored.
            switch (ServiceState)
            {
                case NotificationServiceState.Started:
                    if (e.IsConnected)
                    {
                        return;
                    }

                    Pause();
                    break;
                case NotificationServiceState.Paused:
                    if (e.IsConnected)
                    {
                        Resume();
                    }

                    break;
            }
        }

        private void Pause()
        {
            _logger.LogMessage(LogLevel.Debug, "Pause");

            try
            {
                _replicatorService.Stop();

                // If Stop throws, the state stays Started, so the next disconnect tries to pause
                // again.
                ServiceState = NotificationServiceState.Paused;
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Warning, exception);
            }
        }

        private void Resume()
        {
            _logger.LogMessage(LogLevel.Debug, "Resume");

            try
            {
                // Only a started service is paused, so resume restores continuous push/pull,
                // even if a BackgroundFetch stored a one-shot pull configuration since.
                StartReplicator(ReplicatorType.PushAndPull, true);

                // If StartReplicator throws, the state stays Paused, so the next connected event
                // tries to resume again.
                ServiceState = NotificationServiceState.Started;
            }
            catch (Exception exception)
            {
                _logger.LogException(LogLevel.Warning, exception);
            }
        }
    }
}
