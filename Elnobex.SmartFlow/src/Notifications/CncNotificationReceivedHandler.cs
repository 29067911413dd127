/*
 * Reacts to platform notifications for click-and-collect orders. Once enabled, it reads the
 * document id and consignment reference from the notification's user info and checks that a
 * matching notification document exists in the Couchbase store. It then hands the consignment
 * reference to the order processor on the main thread. SetNotificationReceivedEventEnabled
 * attaches or detaches the handler on the platform service's event and records which state it is
 * in.
 */
using System;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Notifications
{
    public class CncNotificationReceivedHandler : INotificationReceivedHandler
    {
        private readonly IOrderNotificationProcessor _orderLogic;
        private readonly ICouchbaseDataService _dataService;
        private readonly IPlatformNotificationService _platformNotificationService;
        private readonly ILogger _logger;
        /// <summary>
        /// Records whether the handler is currently attached, so repeated enabling subscribes only
        /// once.
        /// </summary>
        private bool _notificationReceivedEventEnabled;

        public CncNotificationReceivedHandler(IOrderNotificationProcessor orderLogic, ICouchbaseDataService dataService, IPlatformNotificationService platformNotificationService, ILogger logger)
        {
            _orderLogic = orderLogic;
            _dataService = dataService;
            _platformNotificationService = platformNotificationService;
            _logger = logger;
            _notificationReceivedEventEnabled = false;
        }

        public void OnNotificationReceived(object sender, EventArgs e)
        {
            // A direct cast: any other EventArgs type raises InvalidCastException.
            var notificationArgs = (NotificationEventArgs)e;
            var userInfo = notificationArgs.UserInfo;

            _logger.LogMessage(LogLevel.Info, "OnNotificationReceived");
            _logger.LogMessage(LogLevel.Debug, "OnNotificationReceived Title=" + notificationArgs.Title + " Text=" + notificationArgs.Text + " UserInfo=" +
                               JsonConvert.SerializeObject(userInfo));

            // A missing key leaves the document id null.
            string documentId = userInfo.ContainsKey("UserInfo.DocumentId") ? userInfo["UserInfo.DocumentId"] : null;

            var cncNotification = _dataService.Get<CnCNotification>(documentId);
            // Notifications with no stored document stop here, so no order processing starts for
            // them.
            if (cncNotification == null) return;

            // The reference may be null and is still logged and passed on.
            string consignmentRef = userInfo.ContainsKey("UserInfo.ConsignmentReference")
                ? userInfo["UserInfo.ConsignmentReference"]
                : null;

            _logger.LogEvent("Notification selected for consignment - " + consignmentRef);

            // Processing is queued on the main thread and not awaited, so this handler returns
            // before the order has been processed.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await _orderLogic.ProcessOrderForReceivedNotificationAsync(consignmentRef);
            });

        }

        public void SetNotificationReceivedEventEnabled(bool enabled)
        {
            // Disabling always detaches, whatever the recorded state; enabling attaches only when
            // not already enabled.
            if (!enabled)
            {
                _platformNotificationService.NotificationReceived -= OnNotificationReceived;
            }
            else if (!_notificationReceivedEventEnabled)
            {
                _platformNotificationService.NotificationReceived += OnNotificationReceived;
            }

            _notificationReceivedEventEnabled = enabled;
        }
    }
}
