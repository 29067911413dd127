/*
 * Only one member, so the default value is DeleteNotificationOnAction.
 */
namespace Elnobex.Mobile.Core.Notifications
{
    public enum NotificationActionBehaviour
    {
        DeleteNotificationOnAction
    }
}
