/*
 * Decides where the app goes after a user logs on, or after a journey is completed or cancelled.
 * The logon navigator preference for the active host system picks the target: a workflow read
 * through the workflow reader, a workflow built in code, the on-shift menu page, or a logoff. Each
 * target ends by handing a workflow to the app or replacing the navigation service's main page.
 * Driver card logons go to the vehicle configuration step first when no vehicle is configured.
 */
using System;
using System.Reflection;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Workflows;

namespace Elnobex.SmartFlow.Helpers
{
    public class LogOnNavigator
    {
        /// <summary>
        /// Accepted values of the logon navigator preference, all lower case so they match the
        /// lower-cased preference in the switches.
        /// </summary>
        public const string ClickAndCollect = "clickandcollect";
        /// <summary>
        /// Step opened in the click and collect workflow when the user is already logged in.
        /// </summary>
        public const string ClickAndCollectOrdersStepId = "Orders";
        public const string JourneyLogonByRouteId = "journeylogonbyrouteid";
        public const string JourneyLogon = "journeylogon";
        public const string MultiJourneyLogon = "multijourneylogon";
        public const string OnShift = "onshift";
        public const string PrimaryFlow = "primaryflow";
    
        private INavigationService NavigationService { get; }

        private ISmartflowApp App { get; }

        private IHostSystemProvider HostSystemProvider { get; }

        private IPreferencesWrapper PreferencesWrapper { get; }

        private IWorkflowReader WorkflowReader { get; }
    
        public LogOnNavigator(INavigationService navigationService, ISmartflowApp app, IHostSystemProvider hostSystemProvider,
            IPreferencesWrapper preferencesWrapper, IWorkflowReader workflowReader)
        {
            NavigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            App = app ?? throw new ArgumentNullException(nameof(app));
            HostSystemProvider =
                hostSystemProvider ?? throw new ArgumentNullException(nameof(hostSystemProvider));
            PreferencesWrapper = preferencesWrapper ?? throw new ArgumentNullException(nameof(preferencesWrapper));
            WorkflowReader = workflowReader ?? throw new ArgumentNullException(nameof(workflowReader));
        }

        public void CompleteLogon()
        {
            var activeSystemId = HostSystemProvider.ActiveSystemId;
            var logonType =
                PreferencesWrapper.Get("Workflow.Logon.Type", string.Empty, activeSystemId);

            // When a driver card logon finds no configured vehicle, the vehicle configuration step
            // runs instead and navigator selection is skipped.
            if (logonType.ToLowerInvariant() == LogonType.DriverCard)
            {
                if (!TmcLoginLogic.IsVehicleConfigured(App))
                {
                    ConfigureVehicle(activeSystemId);
                    return;
                }
            }

            var logonNavigator = PreferencesWrapper.Get("Workflow.Logon.Navigator", string.Empty, activeSystemId);

            // A missing or unrecognised navigator preference throws InvalidOperationException with
            // the value in the message, so the switch below always finds a case.
            if (!IsValid(logonNavigator))
            {
                throw new InvalidOperationException("Unknown logon navigator " + logonNavigator);
            }

            switch (logonNavigator.ToLowerInvariant())
            {
                case JourneyLogonByRouteId:
                    StartJourneyLogonByRouteId();
                    break;
                case JourneyLogon:
                // journeylogon and primaryflow are treated alike, and both start the workflow
                // built by WorkflowBuilder.
                case PrimaryFlow:
                    StartPrimaryFlow();
                    break;
                case OnShift:
                    StartOnShift();
                    break;
                case ClickAndCollect:
                    StartClickAndCollect(activeSystemId);
                    break;
                case MultiJourneyLogon:
                    StartMultiJourneyFlow();
                    break;
            }
        }

        /// <summary>
        /// Mirrors CompleteLogon's navigator selection, but a journey or primary flow navigator
        /// logs off instead of starting a new flow, and there is no vehicle check. It reads the Id
        /// of GetActiveSystem's result directly, so it expects an active host system.
        /// </summary>
        public void CompleteOrCancelJourney()
        {
            var hostSystem = HostSystemProvider.GetActiveSystem();
            var logonNavigator = PreferencesWrapper.Get("Workflow.Logon.Navigator", string.Empty, hostSystem.Id);
            if (!IsValid(logonNavigator))
            {
                throw new InvalidOperationException("Unknown logon navigator " + logonNavigator);
            }

            switch (logonNavigator.ToLowerInvariant())
            {
                case JourneyLogonByRouteId:
                    StartJourneyLogonByRouteId();
                    break;
                case JourneyLogon:
                case PrimaryFlow:
                    // LogOffAsync is started without being awaited, so this method returns before
                    // logoff finishes; LogOffAsync logs its own exceptions.
                    CancelPrimaryFlow();
                    break;
                case OnShift:
                    StartOnShift();
                    break;
                case ClickAndCollect:
                    StartClickAndCollect(hostSystem.Id);
                    break;
                case MultiJourneyLogon:
                    StartMultiJourneyFlow();
                    break;
            }
        }
        
        private void ConfigureVehicle(string activeSystemId)
        {
            // Reads the driver card logon workflow for the active system using this assembly, then
            // opens it at the ConfigureVehicle step without a loading spinner.
            var flowName = LogonType.GetLogonFlow(LogonType.DriverCard);
            
            var workflow = WorkflowReader
                .ReadWorkflow(flowName, activeSystemId, Assembly.GetAssembly(GetType()),
                    WorkflowHelper.DefaultWorkflowDeserializerSettings);

            workflow.JumpToStep("ConfigureVehicle");
            
            App.SetWorkflow(workflow, false);
        }
        
        /// <summary>
        /// The systemId argument is the system id passed to ReadWorkflow.
        /// </summary>
        private void StartClickAndCollect(string systemId)
        {
            // The loading spinner is shown only for a fresh logon; a logged-in user goes straight
            // to the Orders step without it.
            var showLoadingSpinner = true;
            
            var flowName = LogonType.GetLogonFlow(ClickAndCollect);
            
            var workflow = WorkflowReader
                .ReadWorkflow(flowName, systemId, Assembly.GetAssembly(GetType()), WorkflowHelper.DefaultWorkflowDeserializerSettings);

            if (App.IsLoggedIn)
            {
                workflow.JumpToStep(ClickAndCollectOrdersStepId);
                showLoadingSpinner = false;
            }
            
            App.SetWorkflow(workflow, showLoadingSpinner);

            // The notification service starts after the workflow is set, and only for a logged-in
            // user.
            if (App.IsLoggedIn)
            {
                IoC.ServiceLocator.Resolve<CncLogic>().StartNotificationService();
            }
        }

        private void StartJourneyLogonByRouteId()
        {
            var workflow = new JourneyLogonByRouteIdFlow();
            App.SetWorkflow(workflow, true);
        }

        private void StartPrimaryFlow()
        {
            var workflow = new WorkflowBuilder().BuildFlow();
            App.SetWorkflow(workflow, true);
        }

        private void CancelPrimaryFlow()
        {
            IoC.ServiceLocator.Resolve<LogoffNavigator>().LogOffAsync();
        }

        private void StartOnShift()
        {
            // Replaces the main page with the on-shift menu rather than setting a workflow.
            var onShiftMenuViewModel = IoC.ServiceLocator.Resolve<OnShiftMenuViewModel>();
            var page = App.GetPage(onShiftMenuViewModel);
            NavigationService.SetMainPage(page);
        }

        private void StartMultiJourneyFlow()
        {
            // The flow name comes from the active system's preferences, defaulting to
            // MultiJourneyLogonFlow.
            var flowName =
                PreferencesWrapper.Get("Workflow.MultiJourneyLogonFlow.Name", "MultiJourneyLogonFlow", HostSystemProvider.ActiveSystemId);
            var workflow = new WorkflowBuilder().BuildGenericFlow(flowName);
            App.SetWorkflow(workflow, true);
        }

        /// <summary>
        /// Case-insensitive check used before both switches; null or empty returns false. For
        /// example, "PrimaryFlow" is valid and lower-cases to the primaryflow case.
        /// </summary>
        public static bool IsValid(string logonNavigator)
        {
            return !string.IsNullOrEmpty(logonNavigator)
                && (logonNavigator.Equals(JourneyLogonByRouteId, StringComparison.InvariantCultureIgnoreCase)
                || logonNavigator.Equals(ClickAndCollect, StringComparison.InvariantCultureIgnoreCase)
                || logonNavigator.Equals(MultiJourneyLogon, StringComparison.InvariantCultureIgnoreCase)
                || logonNavigator.Equals(JourneyLogon, StringComparison.InvariantCultureIgnoreCase)
                || logonNavigator.Equals(OnShift, StringComparison.InvariantCultureIgnoreCase)
                || logonNavigator.Equals(PrimaryFlow, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
