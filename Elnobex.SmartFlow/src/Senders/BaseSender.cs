/*
 * Gives every sender one shared set of collaborators: the TMC client, logger, device info, alerts,
 * app and status-code helper. They are pulled from the global service locator instead of being
 * passed into a constructor.
 */
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.Senders
{
    public abstract class BaseSender
    {
        protected readonly ITmcClient TmcClient;
        protected readonly ILogger Logger;
        protected readonly IDeviceInfo DeviceInfo;
        protected readonly IAlertService AlertService;
        protected readonly ISmartflowApp App;
        protected readonly IStatusCodeHelper StatusCodeHelper;

        /// <summary>
        /// Each collaborator is resolved once, when the sender instance is built. All six must
        /// therefore be registered before any derived sender is created, and derived classes can
        /// only read the readonly fields afterwards.
        /// </summary>
        protected BaseSender()
        {
            TmcClient = IoC.ServiceLocator.Resolve<ITmcClient>();
            Logger = IoC.ServiceLocator.Resolve<ILogger>();
            DeviceInfo = IoC.ServiceLocator.Resolve<IDeviceInfo>();
            AlertService = IoC.ServiceLocator.Resolve<IAlertService>();
            App = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            StatusCodeHelper = IoC.ServiceLocator.Resolve<IStatusCodeHelper>();
        }
    }
}
