/*
 * Application contract used by the workflow code: login state and user sessions, vehicle and
 * haulier details, a stack of workflows with the current one, state saving, background processing,
 * version strings, menus, colour resources and a flag for asking for background location
 * permission.
 */
using System.Collections.Generic;
using Elnobex.Mobile.BackgroundTasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Elnobex.SmartFlow
{
    public interface ISmartflowApp : IApplication
    {
        bool IsLoggedIn { get; set; }
        /// <summary>
        /// SetWorkflow and PushWorkflow both start the flow unless startFlow is passed as false.
        /// </summary>
        void SetWorkflow(Workflow workflow, bool startFlow = true);
        Page GetPage(ViewModelBase viewModel);
        TmcUserSession TmcUserSession { get; set; }
        MicroServiceUserSession MicroServiceUserSession { get; set; }
        Vehicle Vehicle { get; set; }

        bool UserIsSubcontractor { get; set; }

        void EndJourneyAndReturnToStartOnMainThread();
        void CancelWorkflow();

        void PushWorkflow(Workflow workflow, bool startFlow = true);

        /// <summary>
        /// Pop returns a bool, while Push returns nothing.
        /// </summary>
        bool PopWorkflow();

        Workflow CurrentWorkflow { get; }
        Stack<Workflow> WorkflowStack { get; }
        void SaveState();
        BackgroundProcessingCoordinator BackgroundProcessingCoordinator { get; }
        int HaulierId { get; set; }
        void UpdateRmqServiceBindings(string workflowId);
        string AppVersion { get; }
        string AppBuildNumber { get; }
        void SetMenu(SmartFlow.Workflows.WorkflowBase workflow, ViewModelBase viewModel);
        Color GetColourResource(string resourceKey);

        /// <summary>
        /// A read-only property that exposes whether the application main page is null.
        /// </summary>
        bool CheckIfApplicationMainPageIsNull { get; }

        bool HasAskedForBackgroundLocationPermission { get; set; }
    }
}
