/*
 * Init receives the INotificationHandler, and Initialized reports whether that has happened.
 * Removal comes in the same shapes as the repository's deletes: all notifications, by type and
 * target, by type alone, or by target alone. AddNotificationToolbarItem works on a page that is
 * passed in.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Notifications
{
    public interface INotificationService
    {
        /// <summary>
        /// Determines if the NotificationService has been initialised or not
        /// </summary>
        bool Initialized { get; }

        void Init(INotificationHandler notificationHandler);

        void AddNotification(Notification notification);

        bool CheckNotificationsExist();
        void AddNotificationToolbarItem(Page page);
        void RemoveNotifications();
        void RemoveNotifications(string type, string target);
        void RemoveNotificationsByType(string type);
        void RemoveNotificationsByTarget(string target);
    }
}
