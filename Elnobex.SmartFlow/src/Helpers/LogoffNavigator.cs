/*
 * Logs the user off. It stops tracking, the inactivity service and vehicle platform event
 * handling. While RMQ messages are still queued it shows the data upload page. Otherwise it sends
 * the logoff, stops the RMQ service, clears non-persistent data and starts the workflow again.
 * Most steps have their own try/catch, so one failure is logged without stopping the rest, and
 * LogOffAsync itself logs and swallows any exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.SmartFlow.Application;
using Elnobex.SmartFlow.RmqService;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.State;
using Elnobex.SmartFlow.ViewModels;
using Page = Xamarin.Forms.Page;

namespace Elnobex.SmartFlow.Helpers
{
    internal class LogoffNavigator : ILogoffNavigator
    {
        private readonly ILogger _logger;
        private readonly IRmqService _rmqService;
        private readonly INavigationService _navigationService;
        private readonly ISmartflowApp _app;
        private readonly ITrackingController _trackingController;
        private readonly ISmartFlowInactivityService _smartFlowInactivityService;
        private readonly IWorkflowStartup _workflowStartup;
        private readonly IVehiclePlatformConnectionHelper _vehiclePlatformConnectionHelper;

        public LogoffNavigator(IRmqService rmqService,
            INavigationService navigationService,
            ISmartflowApp app, ITrackingController trackingController,
            ISmartFlowInactivityService smartFlowInactivityService,
            IWorkflowStartup workflowStartup,
            IVehiclePlatformConnectionHelper vehiclePlatformConnectionHelper)
        {
            // The logger is resolved from the service locator, not injected.
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _rmqService = rmqService ?? throw new ArgumentNullException(nameof(rmqService));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _app = app ?? throw new ArgumentNullException(nameof(app));
            _trackingController = trackingController ?? throw new ArgumentNullException(nameof(trackingController));
            _smartFlowInactivityService = smartFlowInactivityService ?? throw new ArgumentNullException(nameof(smartFlowInactivityService));
            _workflowStartup = workflowStartup ?? throw new ArgumentNullException(nameof(workflowStartup));
            _vehiclePlatformConnectionHelper = vehiclePlatformConnectionHelper;
        }

        public async Task LogOffAsync()
        {
            try
            {
                var eventId = _logger.StartTimedEvent();
                
                _trackingController.StopTracking();
                
                // Stopped only when enabled, with false passed to StopInactivityService.
                if (_smartFlowInactivityService.IsInactivityServiceEnabled)
                {
                    _smartFlowInactivityService.StopInactivityService(false);
                }

                _vehiclePlatformConnectionHelper.StopPlatformStateChangedEventHandling();

                //Navigate to Data Upload if there are any queued up messages
                if (_rmqService.Count > 0)
                {
                    // In this branch the logoff is not sent and the workflow is not restarted
                    // here.
                    var dataUpload = IoC.ServiceLocator.Resolve<DataUploadViewModel>();
                    Page uploadPage = _app.GetPage(dataUpload);
                    _navigationService.SetMainPage(uploadPage);
                }
                else
                {
                    await OnEmptyMessageQueueAsync();
                }
                
                // The timed event is completed only when every step above returns; an exception
                // skips it and goes to the catch.
                _logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object>
                {
                    {"Method", "LogoffNavigator.LogOffAsync"}
                });

            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }

        private async Task OnEmptyMessageQueueAsync()
        {
            //Sending shift record to the server, after that navigate to logon flow
            await SendLogoffAsync();
            // The RMQ service is stopped only after the logoff send has been tried, whether or not
            // it succeeded.
            IoC.ServiceLocator.Resolve<IRmqServiceController>().StopService();
            ClearNonPersistentData();

            // Stays false when the settings update throws, so the finally block still starts the
            // workflow.
            var systemChanged = false;

            try
            {
                // StartWorkflow is passed as a callback; when the call reports a system change,
                // the workflow is not started again here.
                systemChanged = IoC.ServiceLocator.Resolve<StateManager>().UpdateHostSystemFromSettingsFileIfRequired(StartWorkflow);
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
            finally
            {
                if (!systemChanged)
                {
                    StartWorkflow();
                }
            }
        }

        private async Task SendLogoffAsync()
        {
            try
            {
                // Send failures are logged and swallowed so the rest of the logoff still runs.
                var sender = new LogoffSender();
                await sender.SendLogoff();
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }

        private void ClearNonPersistentData()
        {
            try
            {
                ClearNativeDatabaseHelper.ClearNonPersistentData();
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }

        /// <summary>
        /// Starts the workflow first, then saves app state.
        /// </summary>
        private void StartWorkflow()
        {
            _workflowStartup.Start();
            _app.SaveState();
        }
    }
}
