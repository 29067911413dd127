/*
 * Appends a task's workflow steps to a TaskFlow in a fixed order. The flow starts with one
 * combined activities step, one step per activity, or a placeholder page when the task has no
 * activities. A command step follows that decides whether a signature is needed, and then the
 * signature page. Steps refer to each other only by string ids built from the StepIds constants,
 * so every forward and back link depends on the step builders using the same ids. BuildSteps keeps
 * its arguments in fields that the private builders read, so an instance builds one flow per call.
 * Completion is routed to TaskLogic methods, named by declaring type and method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;
using TaskDefinition = Elnobex.SmartFlow.Data.Tmc.TaskDefinition;

namespace Elnobex.SmartFlow.Helpers
{
    public class TaskFlowBuilder : ITaskFlowBuilder
    {
        /// <summary>
        /// Step ids shared by the steps built here. When each activity gets its own step,
        /// TaskActivityStep is also used as a prefix followed by the activity id, e.g. activity id
        /// 7 gives "TaskActivityStep7".
        /// </summary>
        public static class StepIds
        {
            public const string TaskActivityStep = "TaskActivityStep";
            public const string TaskNoActivitiesStep = "TaskNoActivitiesStep";
            public const string TaskEvaluateSignatureStep = "TaskEvaluateSignatureStep";
            public const string TaskSignatureStep = "TaskSignatureStep";
        }

        /// <summary>
        /// Inputs for BuildSteps; TaskDefinition and TaskResult must be set or BuildSteps throws.
        /// </summary>
        public class TaskFlowBuilderConfig
        {
            public TaskDefinition TaskDefinition { get; set; }

            public CompletionType TaskCompletionType { get; set; }

            /// <summary>
            /// When true, the first page's back action is a CancelFlowStepResult whose text is
            /// Strings.CancelTask formatted with the task name; when false, the first page gets no
            /// back result.
            /// </summary>
            public bool AllowCancelTask { get; set; }

            /// <summary>
            /// Passed to the step builders and used as the signature page's data source;
            /// per-activity steps look up their ActivityResultContainer in its ActivityResults by
            /// activity id.
            /// </summary>
            public TaskResultContainer TaskResult { get; set; }
        }

        /// <summary>
        /// Set on each BuildSteps call and read by the private builders, so they always refer to
        /// the flow and config of the most recent call.
        /// </summary>
        private TaskFlow _taskFlow;
        private TaskFlowBuilderConfig _config;

        /// <summary>
        /// Steps are added in navigation order. BuildActivitySteps reads the id of the step added
        /// just before each activity to build its back link, and the last two steps are the targets
        /// that earlier steps name.
        /// </summary>
        public void BuildSteps(TaskFlow taskFlow, TaskFlowBuilderConfig config)
        {
            _taskFlow = taskFlow ?? throw new ArgumentNullException(nameof(taskFlow));
            _config = config ?? throw new ArgumentNullException(nameof(config));

            if (_config.TaskDefinition == null)
            {
                // A missing TaskDefinition or TaskResult is reported as a null config argument,
                // with the property name as the message.
                throw new ArgumentNullException(nameof(config), "TaskDefinition");
            }

            if (_config.TaskResult == null)
            {
                throw new ArgumentNullException(nameof(config), "TaskResult");
            }

            // A null Activities list is treated like an empty one: the null-conditional Count is
            // null, and null > 0 is false.
            if (_config.TaskDefinition.Activities?.Count > 0)
            {
                if (_config.TaskDefinition.CombineActivities)
                {
                    BuildCombinedActivitiesStep();
                }
                else
                {
                    BuildActivitySteps();
                }
            }
            else
            {
                BuildEmptyTaskStep();
            }

            BuildEvaluateSignatureStep();
            BuildSignatureCaptureStep();
        }

        /// <summary>
        /// One step covers all activities and goes on to the signature evaluation step; when
        /// cancelling is not allowed, null is passed as the cancel result.
        /// </summary>
        private void BuildCombinedActivitiesStep()
        {
            StepResult cancelResult = null;

            if (_config.AllowCancelTask)
            {
                cancelResult = new CancelFlowStepResult
                {
                    CancelWorkflowText = string.Format(Strings.CancelTask, _config.TaskDefinition.Name)
                };
            }

            ICombinedActivitiesStepBuilder stepBuilder = IoC.ServiceLocator.Resolve<ICombinedActivitiesStepBuilder>();
            Step step = stepBuilder.Build(
                _config.TaskDefinition,
                _config.TaskResult,
                StepIds.TaskEvaluateSignatureStep,
                cancelResult);

            _taskFlow.AddStep(step);
        }

        /// <summary>
        /// Example with activity ids 3 and 5: the step for 3 goes forward to "TaskActivityStep5"
        /// and has either the cancel result or no back result; the step for 5 goes forward to
        /// "TaskEvaluateSignatureStep" and goes back to the id of the step added just before it.
        /// </summary>
        private void BuildActivitySteps()
        {
            for (int i = 0; i < _config.TaskDefinition.Activities.Count; i++)
            {
                ActivityDefinition activity = _config.TaskDefinition.Activities[i];
                bool isFirstStep = i == 0;
                // The forward link only reaches the next page if IActivityStepBuilder gives that
                // page the same "TaskActivityStep" plus activity id.
                string nextStep = i == _config.TaskDefinition.Activities.Count - 1 ? StepIds.TaskEvaluateSignatureStep : $"{StepIds.TaskActivityStep}{_config.TaskDefinition.Activities[i + 1].Id}";

                StepResult backResult = null;
                if (_config.AllowCancelTask && isFirstStep)
                {
                    backResult = new CancelFlowStepResult
                    {
                        CancelWorkflowText = string.Format(Strings.CancelTask, _config.TaskDefinition.Name)
                    };
                }
                else if (!isFirstStep)
                {
                    // Goes back to whichever step was added last, which is the previous activity's
                    // step because steps are added in list order.
                    backResult = new ChangeStepStepResult(_taskFlow.Steps.Last().Id);
                }

                IActivityStepBuilder stepBuilder = IoC.ServiceLocator.Resolve<IActivityStepBuilder>();
                // Single throws unless TaskResult holds exactly one activity result with this
                // activity's id.
                ActivityResultContainer activityResultContainer = _config.TaskResult.ActivityResults.Single(x => x.Id == activity.Id);
                Step step = stepBuilder.Build(activity, activityResultContainer, nextStep, backResult);

                _taskFlow.AddStep(step);
            }
        }

        /// <summary>
        /// Placeholder page for a task with no activities: a header text frame with
        /// Strings.NoActivities and a Complete button bound to
        /// EmptyPageViewModel.CompleteStepCommand. "Default" moves on to the signature evaluation
        /// and "Cancel" cancels the flow.
        /// </summary>
        private void BuildEmptyTaskStep()
        {
            Step step = new Step
            {
                Id = StepIds.TaskNoActivitiesStep,
                Title = _config.TaskDefinition.Name,
                ViewModelType = typeof(EmptyPageViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new ChangeStepStepResult(StepIds.TaskEvaluateSignatureStep) },
                    { "Cancel", new CancelFlowStepResult() }
                },
                BackResult = _config.AllowCancelTask ? new CancelFlowStepResult { CancelWorkflowText = string.Format(Strings.CancelTask, _config.TaskDefinition.Name) } : null,
                PageDefinition = new PageDefinition
                {
                    Layouts = new List<LayoutDefinition>
                    {
                        new LayoutDefinition
                        {
                            LayoutName = "Header",
                            Templates = new List<ContentDefinition>
                            {
                                new ContentDefinition
                                {
                                    TemplateId = "TextFrame",
                                    Views = new List<ViewDefinition>
                                    {
                                        new LabelDefinition
                                        {
                                            ViewName = "Text",
                                            Text = Strings.NoActivities
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            step.PageDefinition.Buttons.Add(
                new ButtonDefinition
                {
                    Text = Strings.Complete,
                    CommandBindingPath = nameof(EmptyPageViewModel.CompleteStepCommand),
                    StyleClass = "PrimaryButton"
                });

            _taskFlow.AddStep(step);
        }

        /// <summary>
        /// A command step with no page. Its Default result asks
        /// TaskLogic.EvaluateSignatureStepRequired; the first result leads to the signature page,
        /// and the second completes the flow.
        /// </summary>
        private void BuildEvaluateSignatureStep()
        {
            EvaluatedStepResult evaluateSignatureStepResult = new EvaluatedStepResult(
                new Evaluation
                {
                    EvaluationHandler =
                        new MethodInfo
                        {
                            DeclaringType = typeof(TaskLogic),
                            MethodName = nameof(TaskLogic.EvaluateSignatureStepRequired)
                        }
                },
                new ChangeStepStepResult(StepIds.TaskSignatureStep),
                new CompleteFlowStepResult());

            // The completion trigger is attached only to the completing branch; when a signature
            // is required, the signature page's own Default result fires the same handler instead.
            evaluateSignatureStepResult.NegativeResult.EventTriggers.Add(
                new EventTrigger
                {
                    EventHandler = new MethodInfo
                    {
                        DeclaringType = typeof(TaskLogic),
                        MethodName = nameof(TaskLogic.TriggerCompleteTaskFlowAsync)
                    }
                });

            CommandStep evaluateSignatureStep = new CommandStep
            {
                Id = StepIds.TaskEvaluateSignatureStep,
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", evaluateSignatureStepResult }
                }
            };

            _taskFlow.AddStep(evaluateSignatureStep);
        }

        /// <summary>
        /// Back from the signature page returns to the last activity page. For combined activities
        /// that is the plain TaskActivityStep id, so the combined builder's step is expected to
        /// carry that id; otherwise it is the last activity's step. An empty task gets a
        /// SetBackStepStepResult.
        /// </summary>
        private void BuildSignatureCaptureStep()
        {
            StepResult backStepResult;
            if (_config.TaskDefinition.Activities?.Count > 0)
            {
                if (_config.TaskDefinition.CombineActivities)
                {
                    backStepResult = new ChangeStepStepResult(StepIds.TaskActivityStep);
                }
                else
                {
                    backStepResult = new ChangeStepStepResult(StepIds.TaskActivityStep + _config.TaskDefinition.Activities.Last().Id);
                }
            }
            else
            {
                backStepResult = new SetBackStepStepResult();
            }

            // The task result is the page's data source, the same container the activity steps
            // receive.
            Step signatureStep = new Step
            {
                Id = StepIds.TaskSignatureStep,
                Title = _config.TaskDefinition.Name,
                ViewModelType = typeof(SignaturePageViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new CompleteFlowStepResult() }
                },
                BackResult = backStepResult,
                Config = new SignaturePageViewModel.SignaturePageConfig(true, string.Empty, Strings.OK, "CompleteTaskSignatureResult"),
                DataSource = _config.TaskResult
            };

            // The trigger is added through the results dictionary after the step is built; signing
            // completes the flow and fires the same TaskLogic handler as the evaluation step's
            // completing branch.
            signatureStep.Results["Default"].EventTriggers.Add(
                new EventTrigger
                {
                    EventHandler = new MethodInfo
                    {
                        DeclaringType = typeof(TaskLogic),
                        MethodName = nameof(TaskLogic.TriggerCompleteTaskFlowAsync)
                    }
                });

            _taskFlow.AddStep(signatureStep);
        }
    }
}
