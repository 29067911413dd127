/*
 * The states a notification service can be in, with None as the default value.
 */
namespace Elnobex.SmartFlow.Services
{
    public enum NotificationServiceState
    {
        None,
        Started,
        Paused,
        Stopped
    }
}
