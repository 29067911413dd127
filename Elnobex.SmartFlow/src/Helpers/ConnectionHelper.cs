/*
 * Static network check whose public methods use the logger and connectivity service that Init
 * resolves from the service locator, so Init must run first. CheckIfConnected throws
 * NoConnectionException when offline, while HasConnection returns false. Both log the miss and
 * rely on IsConnected.
 */
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Helpers
{
    public static class ConnectionHelper
    {
        private static ILogger _logger;
        private static IConnectivityInfo _connectivityInfo;

        public static void Init()
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _connectivityInfo = IoC.ServiceLocator.Resolve<IConnectivityInfo>();
        }

        public static bool CheckIfConnected()
        {
            _logger.LogMethodEntry();
            if (IsConnected())
            {
                return true;
            }

            _logger.LogEvent("No network connectivity");
            // This method never returns false: callers get either true or this exception.
            throw new NoConnectionException();
        }

        public static bool HasConnection()
        {
            _logger.LogMethodEntry();
            if (IsConnected())
            {
                return true;
            }

            _logger.LogEvent("No network connectivity");
            return false;
        }

        /// <summary>
        /// Counts every availability other than None and Unknown as connected, and records each
        /// check as a timed Communication event with the result attached.
        /// </summary>
        private static bool IsConnected()
        {
            var guid = _logger.StartTimedEvent();
            var neworkAvailability = _connectivityInfo.GetNeworkAvailability();

            var isConnected = neworkAvailability != NetworkAvailability.None && neworkAvailability != NetworkAvailability.Unknown;

            var properties = new Dictionary<string, object>
            {
                ["EventName"] = "ConnectivityCheck",
                ["IsConnected"] = isConnected,
            };
            _logger.CompleteTimedEvent(guid, "Communication", properties);

            return isConnected;
        }
    }
}
