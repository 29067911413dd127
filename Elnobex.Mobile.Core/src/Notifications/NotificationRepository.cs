/*
 * Stores, lists and purges Notification documents through ICouchbaseDataService. Deletion is
 * always a purge: by key, by matching type and target in memory, or through a Couchbase Lite query
 * on one property whose results are turned into objects and purged one by one.
 */
using Couchbase.Lite.Query;
using Elnobex.Mobile.Core.Data.Couchbase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Core.Notifications
{
    public class NotificationRepository : INotificationRepository
    {
        private readonly ICouchbaseDataService _dataService;

        public NotificationRepository(ICouchbaseDataService dataService)
        {
            // A null data service is rejected here, so later calls use it without checks.
            _dataService = dataService ?? throw new ArgumentNullException(nameof(dataService));
        }

        public IEnumerable<Notification> GetAll()
        {
            return _dataService.GetAll<Notification>();
        }

        public bool CheckNotificationsExist()
        {
            // Loads every notification only to test whether one exists.
            return _dataService.GetAll<Notification>().Any();
        }

        public void Delete(string documentId)
        {
            _dataService.Purge(documentId);
        }

        public void DeleteAll()
        {
            _dataService.PurgeAll<Notification>();
        }

        public void DeleteAll(IEnumerable<Notification> notifications)
        {
            // A null sequence does nothing; each element is purged by its Key.
            if (notifications == null)
            {
                return;
            }
            foreach (var notification in notifications)
            {
                _dataService.Purge(notification.Key);
            }
        }

        public void DeleteAll(string type, string target)
        {
            var notifications = _dataService.GetAll<Notification>();
            foreach (var notification in notifications)
            {
                // Exact, case-sensitive match on both fields; a null argument matches only
                // notifications whose field is null.
                if (notification.NotificationType == type && notification.NotificationTarget == target)
                {
                    _dataService.Purge(notification.Key);
                }
            }
        }

        public void Save(Notification notification)
        {
            _dataService.Save(notification);
        }

        public void DeleteByTarget(string target)
        {
            // Queries the database for documents whose NotificationTarget equals target, then
            // purges every match through DeleteAll.
            var queryResults = QueryBuilder
                .Select(SelectResult.All())
                .From(DataSource.Database(_dataService.Database))
                .Where(Expression.Property("NotificationTarget").EqualTo(Expression.String(target)))
                .Execute();

            var matchingNotifications = queryResults.AllResults().ToObjects<Notification>();
            DeleteAll(matchingNotifications);
        }

        public void DeleteByType(string type)
        {
            // Same as DeleteByTarget, but filters on NotificationType.
            var queryResults = QueryBuilder
                .Select(SelectResult.All())
                .From(DataSource.Database(_dataService.Database))
                .Where(Expression.Property("NotificationType").EqualTo(Expression.String(type)))
                .Execute();

            var matchingNotifications = queryResults.AllResults().ToObjects<Notification>();
            DeleteAll(matchingNotifications);
        }
    }
}
