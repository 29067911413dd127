/*
 * Only one member, so the default value is ReplaceExisting.
 */
namespace Elnobex.Mobile.Core.Notifications
{
    public enum NotificationDuplicateBehaviour
    {
        ReplaceExisting
    }
}
