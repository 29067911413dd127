/*
 * Handles one replicated click-and-collect notification document at a time. It ignores deletions,
 * access removals and replication errors, then loads the notification by id and purges it,
 * together with its order cross-reference, when it is stale or already actioned. A live
 * notification gets an expiry from a preference scoped to the active host system. It is then shown
 * on the device, and an order record linking consignment, document and notification id is saved.
 * The instance counter _notificationId carries over between calls, and the callback runs only on
 * the path that reaches the show-and-save step.
 */
namespace Elnobex.SmartFlow.Replication
{
    using Couchbase.Lite.Sync;
    using Helpers;
    using Mobile.Core.Data.Couchbase;
    using Mobile.Core.Helpers;
    using Mobile.Logging;
    using Notifications;
    using System;
    using System.Collections.Generic;

    public class CncDocumentReplicationHandler : IDocumentReplicationHandler
    {
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly ICouchbaseDataService _dataService;
        private readonly IPlatformNotificationService _platformNotificationService;
        private readonly ILogger _logger;
        /// <summary>
        /// Starts at 0 for each handler instance and is bumped before each use, so the first
        /// notification shown gets id 1.
        /// </summary>
        private int _notificationId;

        public CncDocumentReplicationHandler(
            IHostSystemProvider hostSystemProvider,
            IPreferencesWrapper preferencesWrapper,
            ICouchbaseDataService dataService,
            IPlatformNotificationService platformNotificationService,
            ILogger logger)
        {
            _hostSystemProvider = hostSystemProvider;
            _preferencesWrapper = preferencesWrapper;
            _dataService = dataService;
            _platformNotificationService = platformNotificationService;
            _logger = logger;
            _notificationId = 0;
        }

        private Data.HostSystem ActiveSystem => _hostSystemProvider?.GetActiveSystem();

        /// <summary>
        /// Falls back to an empty string when the provider or its active system is null; this
        /// scopes the preference lookup below.
        /// </summary>
        private string ActiveSystemId => ActiveSystem?.Id ?? string.Empty;

        public void OnDocumentReplication<T>(ReplicatedDocumentWrapper replicatedDocumentWrapper, IDocumentReplicationCallback callback)
        {
            _logger.LogMessage(LogLevel.DEBUG, $"{nameof(OnDocumentReplication)} Id={replicatedDocumentWrapper.Id} Flags={replicatedDocumentWrapper.Flags}");

            // The switch matches exact values only, so a value combining several flags does not
            // leave here.
            switch (replicatedDocumentWrapper.Flags)
            {
                case DocumentFlags.Deleted:
                case DocumentFlags.AccessRemoved:
                    // Document removed or not accessible, no action required.
                    return;
            }

            if (replicatedDocumentWrapper.Error is not null)
            {
                _logger.LogException(LogLevel.ERROR, replicatedDocumentWrapper.Error);
                return;
            }

            // A null result is treated as an expired document and dropped without calling the
            // callback.
            var cncNotification = _dataService.Get<Data.ClickAndCollect.CnCNotification>(replicatedDocumentWrapper.Id);

            if (cncNotification is null)
            {
                _logger.LogMessage(LogLevel.DEBUG, $"{nameof(OnDocumentReplication)} document expired documentId={replicatedDocumentWrapper.Id}");
                return;
            }

            // Compares UTC calendar dates, not ages: a notification created at 23:30 UTC yesterday
            // is purged at 00:10 UTC today, though only 40 minutes old.
            if (cncNotification.CreatedDateTime.UtcDateTime.Date < DateTimeOffset.UtcNow.Date)
            {
                _logger.LogMessage(LogLevel.DEBUG, $"{nameof(OnDocumentReplication)} document out of date documentId={replicatedDocumentWrapper.Id}");
                PurgeNotificationAndCrossReference(cncNotification);
                return;
            }

            if (cncNotification.ActionedDateTime is not null)
            {
                _logger.LogMessage(LogLevel.DEBUG, $"{nameof(OnDocumentReplication)} document already actioned documentId={replicatedDocumentWrapper.Id}");
                PurgeNotificationAndCrossReference(cncNotification);
                return;
            }

            var info = $"{nameof(OnDocumentReplication)} cncNotification={Newtonsoft.Json.JsonConvert.SerializeObject(cncNotification)}";
            _logger.LogMessage(LogLevel.INFO, info);

            // The TTL is in hours, defaulting to 6. For example, at 10:00 UTC the document is set
            // to expire at 16:00 UTC.
            var cncNotificationTTL = _preferencesWrapper.Get(key: "Replication.CncNotification.TTL", defaultValue: 6, ActiveSystemId);
            _dataService.Database.SetDocumentExpiration(replicatedDocumentWrapper.Id, DateTimeOffset.UtcNow.AddHours(cncNotificationTTL));

            var userInfo = new Dictionary<string, string>()
            {
                { $"{nameof(NotificationDefinition.UserInfo)}.DocumentId", replicatedDocumentWrapper.Id },
                { $"{nameof(NotificationDefinition.UserInfo)}.ConsignmentReference", cncNotification.ConsignmentReference }
            };

            // Incremented before the show attempt, so an id is used up even if showing or saving
            // then throws.
            _notificationId++;
            var notificationDefinition = new NotificationDefinition()
            {
                Id = _notificationId,
                Tag = nameof(Data.ClickAndCollect.CnCNotification),
                Title = cncNotification.TextLine1,
                Text = cncNotification.TextLine2,
                UserInfo = userInfo
            };

            // Show comes before save, so if showing throws no order record is written. Any
            // exception is logged and not rethrown.
            try
            {
                _platformNotificationService.ShowNotification(notificationDefinition);

                var cnCNotificationOrder = Data.ClickAndCollect.CnCNotificationOrder.Create(cncNotification.ConsignmentReference);
                cnCNotificationOrder.DocumentId = replicatedDocumentWrapper.Id;
                cnCNotificationOrder.NotificationId = _notificationId;

                _dataService.Save(cnCNotificationOrder);
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.CRITICAL, ex);
            }
            finally
            {
                // Runs whether the show-and-save block succeeded or failed, passing the loaded
                // notification along.
                callback?.OnDocumentReplicationHandled(replicatedDocumentWrapper, cncNotification);
            }
        }

        /// <summary>
        /// Looks up the order record under a key built from the consignment reference and purges it
        /// only if found. The notification itself is then purged by its own key.
        /// </summary>
        private void PurgeNotificationAndCrossReference(Data.ClickAndCollect.CnCNotification cncNotification)
        {
            var key = "CnCNotificationOrder::" + cncNotification.ConsignmentReference;
            var existingCnCNotificationOrder = _dataService.Get<Data.ClickAndCollect.CnCNotificationOrder>(key);

            if (existingCnCNotificationOrder is not null)
            {
                _dataService.Purge(key);
            }

            _dataService.Purge(cncNotification.Key);
        }
    }
}
