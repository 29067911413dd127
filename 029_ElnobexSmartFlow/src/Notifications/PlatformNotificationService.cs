using System;
using System.Collections.Generic;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Notifications;
using Xamarin.Forms;

[assembly: Dependency(typeof(PlatformNotificationService))]

namespace Elnobex.SmartFlow.Notifications
{
    /// <summary>
    /// Keeps the notifications shown on the device, one per id, until they are cancelled or
    /// opened.
    /// </summary>
    public class PlatformNotificationService : IPlatformNotificationService
    {
        private readonly Dictionary<int, NotificationDefinition> _shownNotifications = new Dictionary<int, NotificationDefinition>();
        private ILogger _logger;

        public event EventHandler NotificationReceived;

        public void Initialize()
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _shownNotifications.Clear();
        }

        public void ShowNotification(NotificationDefinition notification)
        {
            // A notification with the id of one already shown replaces it.
            _shownNotifications[notification.Id] = notification;
            _logger?.LogMessage(LogLevel.Info, $"Notification shown Id={notification.Id} Title={notification.Title} Text={notification.Text}");
        }

        public void Cancel(int id)
        {
            _shownNotifications.Remove(id);
        }

        public void CancelAll()
        {
            _shownNotifications.Clear();
        }

        /// <summary>
        /// Opening a notification removes it and passes its title, text and user info on.
        /// </summary>
        public void Open(int id)
        {
            if (!_shownNotifications.TryGetValue(id, out var notification))
            {
                return;
            }

            _shownNotifications.Remove(id);
            NotificationReceived?.Invoke(this, new NotificationEventArgs
            {
                Title = notification.Title,
                Text = notification.Text,
                UserInfo = notification.UserInfo
            });
        }
    }
}
