using System;

namespace Elnobex.SmartFlow.Notifications
{
    public interface IPlatformNotificationService
    {
        /// <summary>
        /// Raised with NotificationEventArgs when the driver opens a shown notification.
        /// </summary>
        event EventHandler NotificationReceived;

        void Initialize();

        void ShowNotification(NotificationDefinition notification);

        void Cancel(int id);

        void CancelAll();
    }
}
