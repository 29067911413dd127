/*
 * Contract for a notification service that can start and stop and that reports its state.
 */
namespace Elnobex.SmartFlow.Services
{
    public interface ICncNotificationService
    {
        void Start();
        void Stop();
        void BackgroundFetch();
        NotificationServiceState ServiceState { get; }
    }
}
