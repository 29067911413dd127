using System;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.RMQService;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Notifications;
using Elnobex.SmartFlow.Replication;
using Elnobex.SmartFlow.Services;
using DocumentFlags = Couchbase.Lite.Sync.DocumentFlags;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class CncLogic
    {
        private readonly ISmartflowApp _app;
        private readonly ICncNotificationService _cncNotificationService;
        private readonly ICouchbaseDataService _dataService;
        private readonly IDocumentReplicationHandler _documentReplicationHandler;
        private readonly IPlatformNotificationService _platformNotificationService;
        private readonly IRmqService _rmqService;

        private const int DocumentFlagsNone = 0;

        public CncLogic(ISmartflowApp app, 
            ICncNotificationService cncNotificationService, 
            ICouchbaseDataService dataService,
            IDocumentReplicationHandler documentReplicationHandler,
            IPlatformNotificationService platformNotificationService,
            IRmqService rmqService)
        {
            _app = app;
            _cncNotificationService = cncNotificationService;
            _dataService = dataService;
            _documentReplicationHandler = documentReplicationHandler;
            _platformNotificationService = platformNotificationService;
            _rmqService = rmqService;
        }

        public Task<bool> TriggerStartNotificationServiceAsync()
        {
            StartNotificationService();

            return Task.FromResult(true);
        }

        public Task<bool> TriggerStopNotificationServiceAsync()
        {
            StopNotificationService();

            return Task.FromResult(true);
        }

        /// <summary>
        /// Replays each stored notification for this site through the replication handler before
        /// the service starts, so existing alerts are raised as if they had just arrived.
        /// </summary>
        public void StartNotificationService()
        {
            // The destination of CnCNotifications is the current site id.
            var destination = _app.MicroServiceUserSession?.SiteIds?.FirstOrDefault() ?? string.Empty;

            var notifications = _dataService.GetAll<CnCNotification>();

            foreach (var notification in notifications)
            {
                // Notifications for other sites are skipped without being expired.
                if (notification.Destination != destination) continue;

                // Expired notifications are not replayed.
                if (ExpireNotificationIfRequired(notification)) continue;

                // Flags of zero mark the document as neither deleted nor access-removed, so the
                // handler treats it as a live change.
                _documentReplicationHandler.OnDocumentReplication<CnCNotification>(
                    new ReplicatedDocumentWrapper(notification.Key, (DocumentFlags)DocumentFlagsNone), null);
            }

            _cncNotificationService.Start();
        }

        private bool ExpireNotificationIfRequired(CnCNotification notification)
        {
            // A notification expires once it has been actioned or was created before today, with
            // both dates compared in UTC. For example, one created at 23:50 UTC yesterday expires
            // at the next start, even if it was only minutes ago.
            if (notification.ActionedDateTime.HasValue || notification.CreatedDateTime.UtcDateTime.Date < DateTime.UtcNow.Date)
            {
                // Expiring at the current time has the local database purge the document, rather
                // than deleting it outright.
                _dataService.Database.SetDocumentExpiration(notification.Key, DateTime.UtcNow);
                return true;
            }

            return false;
        }

        public void StopNotificationService()
        {
            _cncNotificationService.Stop();

            // Clear any local notifications (like sound/vibrate) if the app is on the CNC Notification 
            // page and the CNC Notification service is being stopped. We don't do this on Stop of the 
            // CncNotificationService because for batched coll/dlvs, the service is stopped while we pass
            // through the CncNotificationActionedPage, and we dont pop that page until we know we have no
            // more batched notifications.
            _platformNotificationService.CancelAll();
        }

        /// <summary>
        /// True while the message service still holds queued messages.
        /// </summary>
        public bool EvaluationCheckIfAnyMessagesInQueue() => _rmqService.Count > 0;
    }
}
