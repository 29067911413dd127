/*
 * Builds a one-step logon flow where the driver enters a route id on a barcode entry page bound to
 * RouteIdBarcodeData. Completing that step ends the flow and fires
 * JourneyLogonByRouteIdLogic.TriggerJourneyLogonByRouteIdAsync, which is found by name. On
 * completion with Journey set, the flow stores new journey flow data in the user session and
 * replaces the app's workflow with one from WorkflowBuilder; with Journey null, completion does
 * nothing further.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using System.Linq;

namespace Elnobex.SmartFlow.Workflows
{
    public class JourneyLogonByRouteIdFlow : JourneyLogonFlow
    {
        /// <summary>
        /// Taken with nameof so the trigger name stays matched to the logic method if it is
        /// renamed, since the event trigger refers to it only by name.
        /// </summary>
        public const string LogonToJourneyTrigger = nameof(JourneyLogonByRouteIdLogic.TriggerJourneyLogonByRouteIdAsync);

        public static class StepIds
        {
            public const string EnterRouteId = "EnterRouteId";
        }

        public JourneyLogonByRouteIdFlow()
        {
            var resourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();

            MenuTags = new[] { "Default", "OnShiftLogOff" };
            // Created before the step so the same instance serves as the step's DataSource and can
            // still be read through RouteIdBarcodeData after entry.
            RouteIdBarcodeData = new BarcodeEntryViewModel.BarcodeEntryPageData();

            var enterRouteIdStep = new Step
            {
                Id = StepIds.EnterRouteId,
                Title = resourceManager.GetString("JourneyLogon"),
                ViewModelType = typeof(BarcodeEntryViewModel),
                Config = new BarcodeEntryViewModel.BarcodeEntryPageConfig(
                    resourceManager.GetString("EnterRouteId"),
                    resourceManager.GetString("RouteId"),
                    true),
                PageDefinition = new PageDefinition
                {
                    Buttons =
                    {
                        new ButtonDefinition
                        {
                            Text = resourceManager.GetString("Continue"),
                            StyleClass = "LegacyConfirmButton",
                            CommandBindingPath = nameof(BarcodeEntryViewModel.CompleteStepCommand)
                        }
                    }
                },
                DataSource = RouteIdBarcodeData
            };
            enterRouteIdStep.Results.Add("Default", new CompleteFlowStepResult());
            AddStep(enterRouteIdStep);

            // Steps.Last() is the route id step just added, and its "Default" result is the
            // CompleteFlowStepResult added above, so the logon trigger fires as that step
            // completes the flow.
            Steps.Last().Results["Default"].EventTriggers.Add(
                new Mobile.Workflow.EventTrigger
                {
                    EventHandler = new MethodInfo
                    {
                        DeclaringType = typeof(JourneyLogonByRouteIdLogic),
                        MethodName = LogonToJourneyTrigger
                    }
                });
        }

        public BarcodeEntryViewModel.BarcodeEntryPageData RouteIdBarcodeData { get; private set; }

        public Journey Journey { get; set; }

        public override void OnCompleted()
        {
            base.OnCompleted();

            if (Journey != null)
            {
                var journeyFlowData = new JourneyFlowData(Journey);

                // The session data is set before the new workflow is built and installed, so any
                // JourneyFlow in it reads this journey through the session from its first step.
                App.TmcUserSession.JourneyFlowData = journeyFlowData;

                var workflow = new WorkflowBuilder().BuildFlow();

                App.SetWorkflow(workflow, true);
            }
        }
    }
}
