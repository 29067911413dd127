/*
 * Builds the DataUpload workflow step shown with DataUploadViewModel, configured with DriverLogOff
 * turned off. Its single Default result completes the flow and fires
 * JourneyLogic.TriggerCancelJourneyFlowAsync. Leaving this step therefore completes the flow
 * instead of changing to another step.
 */
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.ViewModels;
using System.Collections.Generic;
using Elnobex.Mobile.Workflow;

namespace Elnobex.SmartFlow.Helpers
{
    internal static class DataUploadStepHelper
    {
        public static Step DataUploadStep()
        {
            var defaultStepResult = new CompleteFlowStepResult();
            defaultStepResult.EventTriggers.Add(
                new EventTrigger
                {
                    EventHandler = new MethodInfo { DeclaringType = typeof(JourneyLogic), MethodName = nameof(JourneyLogic.TriggerCancelJourneyFlowAsync) }
                }
            );

            return new Step
            {
                Id = "DataUpload",
                Results = new Dictionary<string, StepResult> { { "Default", defaultStepResult } },
                Title = Strings.DataUpload,
                ViewModelType = typeof(DataUploadViewModel),
                Config = new DataUploadViewModel.DataUploadViewModelConfig(true) { DriverLogOff = false }
            };
        }
    }
}
