/*
 * Copies Notification records from the Realm being migrated into the Couchbase data service, then
 * deletes them from Realm. Work runs only for old schema versions below
 * MigrateNotificationToCouchbaseVersion. Each record is read dynamically and its seven fields are
 * mapped onto a Couchbase Notification.
 */
using System;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Realms;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        [Obsolete("Notification has moved to Couchbase")]
        private static void MigrateNotificationToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // Versions equal to or above the threshold skip the copy, so reruns on migrated data
            // do nothing.
            if (oldSchemaVersion >= MigrateNotificationToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Information, "DataMigration - Migrating Notification to couchbase");

            var dataService = ServiceLocator.Resolve<ICouchbaseDataService>();
            var notifications = RealmGetAll(migration.NewRealm, "Notification");

            // With no records, this returns before the removal and the success log.
            if (notifications == null || !notifications.Any())
            {
                return;
            }

            logger.LogMessage(LogLevel.Information, $"{nameof(DataMigration)} - Migrating {notifications.Count()} Notifications to couchbase");
            
            foreach (dynamic notification in notifications)
            {
                // Null entries are skipped and not saved.
                if (!(notification is null))
                {
                    Notification couchbaseNotification = new()
                    {
                        NotificationType = notification.NotificationType,
                        NotificationTarget = notification.NotificationTarget,
                        IsCritical = notification.IsCritical,
                        DuplicateBehavior = notification.DuplicateBehavior,
                        DuplicateBehaviourId = notification.DuplicateBehaviourId,
                        ActionBehavior = notification.ActionBehavior,
                        ActionBehaviourId = notification.ActionBehaviourId,
                    };
                    dataService.Save(couchbaseNotification);
                }
            }

            // Removal comes after every save, so an exception from Save leaves the Realm records
            // in place.
            RealmRemoveAll(migration.NewRealm, "Notification");

            logger.LogMessage(LogLevel.Information, "DataMigration - Migration of Notification was successful");
        }
    }
}
