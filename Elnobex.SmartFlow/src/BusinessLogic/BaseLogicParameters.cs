/*
 * Bundles the seven services every BaseLogic subclass needs, so a subclass constructor takes one
 * argument and passes it to the base. Each value is stored exactly as given, with no null checks,
 * and cannot be replaced afterwards.
 */
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class BaseLogicParameters
    {
        /// <summary>
        /// Every parameter has a different interface type, so arguments passed in the wrong order
        /// fail to compile.
        /// </summary>
        public BaseLogicParameters(ISmartflowApp app, IHostSystemProvider hostSystemProvider, IPreferencesWrapper preferencesWrapper, ILogger logger, IAlertService alertService, IWorkflowReader workflowReader, ITrackingController trackingController)
        {
            App = app;
            HostSystemProvider = hostSystemProvider;
            PreferencesWrapper = preferencesWrapper;
            Logger = logger;
            AlertService = alertService;
            WorkflowReader = workflowReader;
            TrackingController = trackingController;
        }

        public ISmartflowApp App { get; }

        public IHostSystemProvider HostSystemProvider { get; }

        public IPreferencesWrapper PreferencesWrapper { get; }

        public ILogger Logger { get; }

        public IAlertService AlertService { get; }

        public IWorkflowReader WorkflowReader { get; }

        public ITrackingController TrackingController { get; }
    }
}
