/*
 * Keeps stored notifications and the toolbar indicator in step. AddNotification, on the main
 * thread, applies the duplicate rule, saves the notification, puts a NotificationToolBaritem on
 * each page of the current stack and plays a sound. Tapping that item runs OpenNotification, which
 * takes the first stored notification, deletes it, clears the indicator once nothing remains and
 * passes the notification to the handler given to Init. The remove methods delete from the
 * repository and then run the same clearing step.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Resources;
using Elnobex.Mobile.Logging;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Notifications
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Set only by Init. OpenNotification uses it, so Init must run before the first
        /// notification is opened.
        /// </summary>
        private INotificationHandler _notificationHandler;
        public bool Initialized { get; private set; }

        private readonly ILogger _logger;
        private readonly Command _openNotificationCommand;
        private readonly INotificationRepository _repository;
        private readonly IAppWrapper _appWrapper;
        private readonly IAudioPlayer _audioPlayer;

        public NotificationService(ILogger logger, INotificationRepository repository, IAppWrapper appWrapper, IAudioPlayer audioPlayer)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _appWrapper = appWrapper ?? throw new ArgumentNullException(nameof(appWrapper));
            _audioPlayer = audioPlayer ?? throw new ArgumentNullException(nameof(audioPlayer));
            // One command instance is shared by every toolbar item this service adds.
            _openNotificationCommand = new Command(async () => await OpenNotification());
        }

        public void Init(INotificationHandler notificationHandler)
        {
            _notificationHandler = notificationHandler ?? throw new ArgumentNullException(nameof(notificationHandler));
            Initialized = true;
        }

        public void AddNotification(Notification notification)
        {
            _logger.LogMessage(LogLevel.Debug, $"AddNotification - Type: {notification.NotificationType} Target: {notification.NotificationTarget}");
            _appWrapper.BeginInvokeOnMainThread(() =>
                {
                    // Duplicates are purged before saving; in the other order, ReplaceExisting
                    // would delete the notification just saved.
                    HandleDuplicates(notification);
                    _repository.Save(notification);
                    AddNotificationToolbarItem();
                    PlayNotificationAudio();
                }
            );
        }

        private void HandleDuplicates(Notification notification)
        {
            // Any other behaviour keeps existing notifications with the same type and target.
            if (notification.DuplicateBehavior == NotificationDuplicateBehaviour.ReplaceExisting)
            {
                _repository.DeleteAll(notification.NotificationType, notification.NotificationTarget);
            }
        }

        public bool CheckNotificationsExist()
        {
            return _repository.CheckNotificationsExist();
        }

        private bool CheckNotificationAlertExists(Page page)
        {
            return page.ToolbarItems.Any(x => x is NotificationToolBaritem);
        }

        public async Task OpenNotification()
        {
            _logger.LogMessage(LogLevel.Debug, $"{nameof(OpenNotification)}");

            // Takes the first notification the repository returns; an empty repository does
            // nothing.
            var notification = _repository.GetAll().FirstOrDefault();
            if (notification == null)
            {
                return;
            }
            // The notification is deleted before it is handled, so the toolbar check below sees
            // only the ones left, and it stays deleted even if the handler fails.
            _repository.Delete(notification.Key);
            RemoveNotificationToolbarItem();

            await _notificationHandler.HandleNotification(notification);
        }

        private void AddNotificationToolbarItem()
        {
            foreach (Page page in _appWrapper.GetCurrentStack())
            {
                AddNotificationToolbarItem(page);
            }
        }

        public void AddNotificationToolbarItem(Page page)
        {
            // Keeps one indicator per page even when several notifications arrive.
            if (CheckNotificationAlertExists(page))
            {
                return;
            }

            var notificationItem = new NotificationToolBaritem(_openNotificationCommand);
            page.ToolbarItems.Add(notificationItem);
        }

        private void RemoveNotificationToolbarItem()
        {
            // The indicator stays while any notification is still stored.
            if (_repository.GetAll().Any())
            {
                return;
            }

            foreach (Page page in _appWrapper.GetCurrentStack())
            {
                RemoveNotificationToolbarItem(page);
            }
        }

        private void RemoveNotificationToolbarItem(Page page)
        {
            // The items are copied to a list first, so removing them does not change the
            // collection being enumerated.
            var notificationItems = page.ToolbarItems.Where(x => x is NotificationToolBaritem).ToList();
            foreach (var item in notificationItems)
            {
                page.ToolbarItems.Remove(item);
            }
        }

        public void RemoveNotifications()
        {
            _logger.LogMessage(LogLevel.Debug, $"{nameof(RemoveNotifications)}");

            _repository.DeleteAll();
            RemoveNotificationToolbarItem();
        }

        public void RemoveNotifications(string type, string target)
        {
            _repository.DeleteAll(type, target);
            RemoveNotificationToolbarItem();
        }

        public void RemoveNotificationsByTarget(string target)
        {
            _repository.DeleteByTarget(target);
            RemoveNotificationToolbarItem();
        }

        public void RemoveNotificationsByType(string type)
        {
            _repository.DeleteByType(type);
            RemoveNotificationToolbarItem();
        }

        private void PlayNotificationAudio()
        {
            // The sound is read from this assembly's embedded resource named
            // AudioFilePath.NotificationAudio, not through IAudioPlayer.GetAudioFileStream.
            var stream = typeof(NotificationService).GetTypeInfo().Assembly.GetManifestResourceStream(AudioFilePath.NotificationAudio);

            _audioPlayer.Play(stream);
        }
    }

    /// <summary>
    /// Marker type: CheckNotificationAlertExists and the removal code find indicators by this type,
    /// so other toolbar items are left alone.
    /// </summary>
    public class NotificationToolBaritem : ToolbarItem
    {
        public NotificationToolBaritem(Command command)
        {
            Text = Strings.NewNotifications;
            Priority = ToolbarPriorities.NotificationPriority;
            Order = ToolbarItemOrder.Primary;
            IconImageSource = "notification.png";
            AutomationId = "Notification";
            Command = command;
        }
    }
}
