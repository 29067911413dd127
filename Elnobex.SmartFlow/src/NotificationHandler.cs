/*
 * Reacts to a notification by opening the journey information workflow, but only when the app's
 * session already holds a journey. The logger is resolved from the service locator once at
 * construction; the app and workflow builder are resolved on every call. Any exception on the way
 * is logged at error level and swallowed, so callers never see it.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Workflows;
using ILogger = Elnobex.Mobile.Logging.ILogger;

namespace Elnobex.SmartFlow
{
    public class NotificationHandler : INotificationHandler
    {
        private readonly ILogger _logger;

        public NotificationHandler()
        {
            _logger = ServiceLocator.Resolve<ILogger>();
        }

        public async Task HandleNotification(Notification notification)
        {
            _logger.LogMessage(LogLevel.Debug, nameof(HandleNotification));

            try
            {
                var smartflowApp = ServiceLocator.Resolve<ISmartflowApp>();

                if (smartflowApp.TmcUserSession.JourneyFlowData.Journey != null)
                {
                    var journeyInformationFlow = ServiceLocator.Resolve<WorkflowBuilder>().CreateJourneyInformationFlow();
                    smartflowApp.PushWorkflow(journeyInformationFlow, true);
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(LogLevel.Error, ex);
            }

            // Awaiting an already-completed delay only gives this async method an await; the work
            // above runs synchronously.
            await Task.Delay(0);
        }
    }
}
