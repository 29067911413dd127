/*
 * Builds a two-step workflow for a driver ending a shift. The first step runs a child TaskFlow for
 * the given task with no back button, and its answers go into a TaskResultContainer that this flow
 * also holds. When that child flow returns, DriverShiftLogOffFlowLogic.EvaluationTaskStepComplete
 * picks between moving on to the LogOff step and completing the flow at once. The LogOff step
 * shows a yes/no confirmation whose buttons lead to completing or cancelling the flow.
 */
using System;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Workflows
{
    public class DriverShiftLogOffFlow : WorkflowBase
    {
        public static class StepIds
        {
            public const string TaskDetails = "TaskDetails";
            public const string LogOff = "LogOff";
        }

        public TaskDefinition DriverLogoffTask { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays at DateTime.MinValue until other code
        /// assigns it.
        /// </summary>
        public DateTime FlowStartTime { get; set; }

        public TaskResultContainer TaskResultContainer { get; set; }

        public DriverShiftLogOffFlow(TaskDefinition task)
        {
            var resourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();

            DriverLogoffTask = task;
            // Built from the same task and handed to the child TaskFlow below, so results captured
            // in the child flow end up in an object reachable through this property.
            TaskResultContainer = new TaskResultContainer(task);

            MenuTags = new[] { "Default" };

            // The evaluation handler is named by declaring type and method name rather than a
            // delegate, so it is resolved by name; the "LogOff" literal here must stay equal to
            // StepIds.LogOff or the change-step result finds no step.
            var stepResult = new EvaluatedStepResult(
                new Evaluation { EvaluationHandler = new MethodInfo { DeclaringType = typeof(DriverShiftLogOffFlowLogic), MethodName = nameof(DriverShiftLogOffFlowLogic.EvaluationTaskStepComplete) } },
                new ChangeStepStepResult("LogOff"),
                new CompleteFlowStepResult());

            AddStep(new ChildFlowStep
            {
                Id = StepIds.TaskDetails,
                ChildWorkflow = new TaskFlow(new TaskFlow.Data {TaskDefinition = task, ShowBack = false}, TaskResultContainer),
                Results = new System.Collections.Generic.Dictionary<string, StepResult>
                {
                    { "Default", stepResult }
                }
            });

            AddStep(new Step
            {
                Id = StepIds.LogOff,
                Title = resourceManager.GetString("DriverLogOff"),
                ViewModelType = typeof(LogOffConfirmViewModel),
                PageDefinition = new PageDefinition
                {
                    Buttons =
                    {
                        new ButtonDefinition
                        {
                            // Yes sets no CommandParameter, while No passes "Cancel", the same
                            // string as the Cancel key in this step's Results, which maps to
                            // CancelFlowStepResult; "Default" maps to completing the flow.
                            Text = resourceManager.GetString("Yes"),
                            CommandBindingPath = nameof(LogOffConfirmViewModel.YesCommand), 
                            StyleClass = "PrimaryButton"
                        },
                        new ButtonDefinition
                        {
                            Text = resourceManager.GetString("No"),
                            CommandBindingPath = nameof(LogOffConfirmViewModel.NoCommand),
			                CommandParameter = "Cancel",
			                StyleClass = "FlatButton"
                        }
                    }
                },
                Results = new System.Collections.Generic.Dictionary<string, StepResult>
                {
                    { "Default", new CompleteFlowStepResult() },
                    { "Cancel", new CancelFlowStepResult() }
                }
            });
        }
    }
}
