/*
 * Saves notifications and deletes them all, a given set, by document id, or filtered by type, by
 * target or by both; CheckNotificationsExist and GetAll read what is stored.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Core.Notifications
{
    public interface INotificationRepository
    {
        void Save(Notification notification);
        void DeleteAll();
        void DeleteAll(IEnumerable<Notification> notifications);
        void DeleteAll(string type, string target);
        bool CheckNotificationsExist();
        void Delete(string documentId);
        IEnumerable<Notification> GetAll();
        void DeleteByTarget(string target);
        void DeleteByType(string type);
    }
}
