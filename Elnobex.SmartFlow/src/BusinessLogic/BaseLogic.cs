/*
 * Base for business-logic classes that workflow event triggers call into. It keeps the services
 * handed over in BaseLogicParameters and offers triggers that splice child workflows into a
 * running workflow. A child flow name first goes through ParseChildFlowName, which can redirect it
 * through a stored preference for the active host system, and is then read with WorkflowReader.
 * The list-view trigger wraps the loaded workflow in a new ChildFlowStep and moves to it, while
 * the attach trigger fills the ChildWorkflow of an existing step. Both triggers log failures at
 * Fatal level and return false.
 */
using System;
using System.Xml.Serialization;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Xamarin.Forms;
using System.Reflection;
using System.Threading.Tasks;
using static Elnobex.Mobile.CommonPages.ViewModels.ListViewModel;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Application;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;
using Newtonsoft.Json.Linq;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class BaseLogic
    {
        /// <summary>
        /// Each service is copied once from the parameters object and is read-only afterwards.
        /// </summary>
        public BaseLogic(BaseLogicParameters parameters)
        {
            App = parameters.App;
            HostSystemProvider = parameters.HostSystemProvider;
            PreferencesWrapper = parameters.PreferencesWrapper;
            Logger = parameters.Logger;
            AlertService = parameters.AlertService;
            WorkflowReader = parameters.WorkflowReader;
            TrackingController = parameters.TrackingController;
        }

        protected ISmartflowApp App { get; }

        protected IHostSystemProvider HostSystemProvider { get; }

        protected IPreferencesWrapper PreferencesWrapper { get; }

        protected ILogger Logger { get; }

        protected IAlertService AlertService { get; }

        protected IWorkflowReader WorkflowReader { get; }

        protected ITrackingController TrackingController { get; }

        public async Task<bool> TriggerChildFlowFromListViewAsync(EventTriggerArgs eventTriggerArgs)
        {
            try
            {
                var systemId = HostSystemProvider.ActiveSystemId;

                // EventData must be a ListPageChildFlowInfo; any other type throws here and ends
                // in the catch, returning false.
                var result = (ListPageChildFlowInfo) eventTriggerArgs.EventData;
            
                var childFlowName = ParseChildFlowName(result.ChildFlowName, systemId);

                var childWorkflow = WorkflowReader.ReadWorkflow(childFlowName, systemId, Assembly.GetAssembly(GetType()), WorkflowHelper.DefaultWorkflowDeserializerSettings);
                // The selected list item becomes the data source of the child workflow and of
                // every one of its steps.
                childWorkflow.DataSource = result.SelectedItem;

                foreach (var childWorkflowStep in childWorkflow.Steps)
                {
                    childWorkflowStep.DataSource = result.SelectedItem;
                }

                // The fixed id "ChildFlow" is what the ChangeStepStepResult below names, and the
                // "Default" result maps to the NextStepResult carried by the list page info.
                var childFlowStep = new ChildFlowStep
                {
                    Id = "ChildFlow",
                    RemoveChildFlowStepWhenChildFlowComplete = true,
                    ChildWorkflow = childWorkflow,
                    Results =
                {
                    { "Default", result.NextStepResult },
                },
                };

                var workflow = eventTriggerArgs.Workflow;
                // Added before the current step completes, so the id named by the change result is
                // already in the workflow.
                workflow.AddStep(childFlowStep);

                await workflow.CurrentStep.CompleteStep(new ChangeStepStepResult(childFlowStep.Id));

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(Mobile.Logging.LogLevel.Fatal, ex);
            }

            return false;
        }

        public Task<bool> TriggerAttachChildFlowToStepAsync(EventTriggerArgs eventTriggerArgs)
        {
            var result = false;
            try
            {
                var eventData = (JObject)eventTriggerArgs.EventData;
                // Event data is a JSON object expected to hold ChildFlowName and ChildStepId
                // strings.
                var childFlowName = eventData["ChildFlowName"].Value<string>();
                var childStepId = eventData["ChildStepId"].Value<string>();

                AttachChildFlowToStep(eventTriggerArgs.Workflow, childFlowName, childStepId);

                result = true;
            }
            catch (Exception ex)
            {
                Logger.LogException(Mobile.Logging.LogLevel.Fatal, ex);
            }

            return Task.FromResult(result);
        }

        public void AttachChildFlowToStep(IWorkflow workflow, string childFlowName, string childStepId)
        {
            // The step must be a ChildFlowStep; a step of another type makes this cast throw.
            var childStep = (ChildFlowStep)workflow.FindStepById(childStepId);

            var systemId = HostSystemProvider.ActiveSystemId;
            childFlowName = ParseChildFlowName(childFlowName, systemId);

            var subWorkflow = WorkflowReader.ReadWorkflow(childFlowName, systemId, Assembly.GetAssembly(GetType()), WorkflowHelper.DefaultWorkflowDeserializerSettings);

            // If the reader returns null, WorkflowNotFoundException is thrown with the resolved
            // name and the step keeps its previous ChildWorkflow.
            childStep.ChildWorkflow = subWorkflow
                ?? throw new WorkflowNotFoundException(childFlowName);
        }

        private string ParseChildFlowName(string childFlowName, string systemId)
        {
            // childFlowName might be a preference key that determines which child workflow to load
            const string configSelector = "Config.";
            if (!childFlowName.StartsWith(configSelector))
            {
                return childFlowName;
            }

            // Example: "Config.ReturnFlow" becomes the preference key "ReturnFlow", and the value
            // stored under it for the active system is used as the flow name.
            var childFlowNamePreferenceKey = childFlowName.Replace(configSelector, "");
            return PreferencesWrapper.Get(childFlowNamePreferenceKey, string.Empty, systemId);
        }
        
        protected void StopTrackingIfRequired()
        {
            // A subcontractor's tracking is stopped outright. For anyone else, tracking keeps
            // running and only its collected data is cleared. Nothing happens when tracking is
            // off.
            if (App.UserIsSubcontractor)
            {
                // Stop tracking if current driver is a subcontractor
                TrackingController.StopTracking();
            }
            else if (TrackingController.IsTracking)
            {
                TrackingController.ClearTrackingData();
            }
        }
    }
}
