/*
 * Builds one workflow step for a task activity: a Header layout holds a stack layout with an
 * optional description label and the entry views from the injected template builder, the result
 * container is the data source, and the activity is the step data. Image capture activities switch
 * to the capture view model and its config. A pass/fail activity gets Fail, Pass and optionally
 * N/A buttons; any other activity gets one Confirm button. Each button maps to a Results entry
 * that moves to nextStepId and carries TaskLogic triggers in a fixed order: image capture when
 * applicable, then activity completion, then, for Fail, Pass and N/A, the outcome trigger.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;
using System.Collections.Generic;
using System.Linq;
using MethodInfo = Elnobex.Mobile.Workflow.MethodInfo;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;

namespace Elnobex.SmartFlow.Helpers
{

    /// <summary>
    /// Builds one workflow step for a task activity, wiring its buttons to results and TaskLogic
    /// event triggers.
    /// </summary>
    public class ActivityStepBuilder : IActivityStepBuilder
    {
        /// <summary>
        /// Supplies the input views for the activity's entry method; it is only asked for them when
        /// the activity is not an image capture activity.
        /// </summary>
        private readonly IActivityTemplateBuilder _activityTemplateBuilder;

        public ActivityStepBuilder(IActivityTemplateBuilder activityTemplateBuilder)
        {
            _activityTemplateBuilder = activityTemplateBuilder;

        }

        /// <summary>
        /// The step id comes from the activity id, so an activity with Id 7 gives
        /// "TaskActivityStep7". The same nextStepId is the target of every result this step gets,
        /// and backResult is stored as given.
        /// </summary>
        public Step Build(ActivityDefinition activity, ActivityResultContainer resultContainer, string nextStepId, StepResult backResult)
        {

            // Results starts empty and the button helpers below fill it; Dictionary.Add throws on
            // a repeated key, so each result key is added once per step.
            var activityStep = new Step
            {
                Id = $"TaskActivityStep{activity.Id}",
                Title = activity.Name,
                ViewModelType = typeof(EmptyPageViewModel),
                PageDefinition = new PageDefinition
                {
                    Layouts = new List<LayoutDefinition>
                    {
                        new LayoutDefinition
                        {
                            LayoutName = "Header" , Templates = new List<ContentDefinition> {
                                new ContentDefinition
                                {
                                    TemplateId = "StackLayout",
                                    Views = new List<ViewDefinition>
                                    {
                                        CreateActivityStackLayoutDefinition(activity),
                                    }
                                }
                            }
                        }
                    }
                },
                DataSource = resultContainer,
                BackResult = backResult,
                Results = new Dictionary<string, StepResult>(),
                StepData = activity
            };

            // Image capture activities use the capture view model and one image at quality 92
            // instead of an inline entry view.
            if (activity.EntryMethod == EntryMethod.ImageCapture)
            {
                activityStep.ViewModelType = typeof(ImageCaptureViewModel);
                activityStep.Config = new ImageCaptureViewModel.ImageCaptureViewModelConfig { ImageCompressionQuality = 92, MaximumNumberOfImages = 1 };
            }

            // Pass/fail steps offer Fail, Pass and optionally N/A; all other steps get a single
            // Confirm button.
            if (activity.FailOrPass.Visible)
            {
                AddFailPassNotApplicableButtons(activity, activityStep, nextStepId);
            }
            else
            {
                AddCompleteButton(activity, activityStep, nextStepId);
            }

            return activityStep;
        }

        /// <summary>
        /// The entry views bind under the "DataSource" prefix, the same property the Fail/Pass
        /// label reaches through nameof(ImageCaptureViewModel.DataSource), which is where the
        /// result container is exposed.
        /// </summary>
        private StackLayoutDefinition CreateActivityStackLayoutDefinition(ActivityDefinition activity)
        {
            var stackLayout = new StackLayoutDefinition
            {
                ViewName = "StackLayout1",
                ViewDefinitions = new System.Collections.Generic.List<ViewDefinition>()
            };

            // A description that is null, empty or only whitespace adds no label, so an image
            // capture activity without a description gets an empty stack layout.
            if (!string.IsNullOrWhiteSpace(activity.Description))
            {
                stackLayout.ViewDefinitions.Add(new LabelDefinition
                {
                    ViewName = "Title",
                    Text = activity.Description
                });
            }

            // Image capture is left out here because the image capture view model supplies its own
            // capture screen.
            if (activity.EntryMethod != EntryMethod.ImageCapture)
            {
                // Each input view is appended after the description label, so the label stays on
                // top.
                _activityTemplateBuilder.AddEntryMethodViewDefinitions(activity, stackLayout, "DataSource");
            }

            return stackLayout;
        }

        /// <summary>
        /// Fail and Pass always get a button and a result; N/A is added only when the activity
        /// allows it.
        /// </summary>
        private void AddFailPassNotApplicableButtons(ActivityDefinition activity, Step activityStep, string nextStepId)
        {
            AddFailPassNaLabel(activityStep);

            // The CommandParameter values must match the Results keys added below, or a button
            // press finds no result.
            activityStep.PageDefinition.Buttons.Add(new ButtonDefinition
            {
                Text = Strings.Fail,
                CommandBindingPath = nameof(ImageCaptureViewModel.CompleteStepWithResultCommand),
                CommandParameter = TaskLogic.FailActivity,
                StyleClass = "WarningButton"
            });

            activityStep.PageDefinition.Buttons.Add(new ButtonDefinition
            {
                Text = Strings.Pass,
                CommandBindingPath = nameof(ImageCaptureViewModel.CompleteStepWithResultCommand),
                CommandParameter = TaskLogic.PassActivity,
                StyleClass = "PositiveButton"
            });

            // Both outcomes lead to the same next step; they differ only in the command parameter
            // that selects them and in the outcome trigger attached below.
            activityStep.Results.Add(TaskLogic.FailActivity, new ChangeStepStepResult(nextStepId));
            activityStep.Results.Add(TaskLogic.PassActivity, new ChangeStepStepResult(nextStepId));

            // The image trigger is added before the completion trigger, so the image is handled
            // before the activity is marked complete.
            if (activity.EntryMethod == EntryMethod.ImageCapture)
            {
                AddImageCaptureTrigger(activityStep.Results[TaskLogic.FailActivity]);
                AddImageCaptureTrigger(activityStep.Results[TaskLogic.PassActivity]);
            }

            AddActivityCompleteTrigger(activityStep.Results[TaskLogic.FailActivity]);
            AddActivityCompleteTrigger(activityStep.Results[TaskLogic.PassActivity]);

            // These triggers carry a ChangeStepStepResult as event data; the N/A trigger below
            // carries none.
            AddTaskLogicTrigger(activityStep.Results[TaskLogic.FailActivity], nameof(TaskLogic.TriggerFailActivityAsync),
                new ChangeStepStepResult(nextStepId));
            AddTaskLogicTrigger(activityStep.Results[TaskLogic.PassActivity], nameof(TaskLogic.TriggerPassActivityAsync),
                new ChangeStepStepResult(nextStepId));

            // AllowNa is only read when the Fail/Pass buttons are visible; a step with a Confirm
            // button never offers N/A.
            if (activity.FailOrPass.AllowNa)
            {
                activityStep.PageDefinition.Buttons.Add(new ButtonDefinition
                {
                    Text = Strings.NA,
                    CommandBindingPath = nameof(ImageCaptureViewModel.CompleteStepWithResultCommand),
                    CommandParameter = TaskLogic.NotApplicableActivity,
                    StyleClass = "FlatButton"
                });

                // The N/A result is built in the same order as Fail and Pass: optional image
                // trigger, then completion, then the outcome trigger.
                activityStep.Results.Add(TaskLogic.NotApplicableActivity, new ChangeStepStepResult(nextStepId));

                if (activity.EntryMethod == EntryMethod.ImageCapture)
                {
                    AddImageCaptureTrigger(activityStep.Results[TaskLogic.NotApplicableActivity]);
                }

                AddActivityCompleteTrigger(activityStep.Results[TaskLogic.NotApplicableActivity]);
                // No event data is passed here, so this trigger's EventData stays null.
                AddTaskLogicTrigger(activityStep.Results[TaskLogic.NotApplicableActivity],
                    nameof(TaskLogic.TriggerNotApplicableActivityAsync));
            }
        }

        /// <summary>
        /// The label's text and colour both bind to the result container, so it shows the current
        /// completion state in its matching colour.
        /// </summary>
        private void AddFailPassNaLabel(Step activityStep)
        {
            var failPassLabel = new ContentDefinition()
            {
                TemplateId = "CenteredTextFrame",
                Views = new List<ViewDefinition>
                {
                    new LabelDefinition
                    {
                        ViewName = "Text",
                        TextBindingPath = $"{nameof(ImageCaptureViewModel.DataSource)}.{nameof(ActivityResultContainer.ActivityCompletionAsString)}",
                        TextColorBindingPath = $"{nameof(ImageCaptureViewModel.DataSource)}.{nameof(ActivityResultContainer.ActivityCompletionColor)}"
                    },
                }
            };

            // The label goes into the last layout, which is the Header layout built above.
            activityStep.PageDefinition.Layouts.Last().Templates.Add(failPassLabel);
        }

        /// <summary>
        /// The Confirm path adds no outcome trigger, so only the image capture trigger, when it
        /// applies, and the completion trigger run.
        /// </summary>
        private void AddCompleteButton(ActivityDefinition activity, Step activityStep, string nextStepId)
        {

            activityStep.PageDefinition.Buttons.Add(new ButtonDefinition
            {
                Text = Strings.Confirm,
                CommandBindingPath = nameof(ImageCaptureViewModel.CompleteStepCommand),
                StyleClass = "PrimaryButton"
            });

            // The Confirm button's command has no parameter, so its result is stored under
            // "Default".
            activityStep.Results.Add("Default", new ChangeStepStepResult(nextStepId));

            if (activity.EntryMethod == EntryMethod.ImageCapture)
            {
                AddImageCaptureTrigger(activityStep.Results["Default"]);
            }

            // Added after the image capture trigger, so the completion trigger comes second in the
            // list.
            AddActivityCompleteTrigger(activityStep.Results["Default"]);
        }

        /// <summary>
        /// Adds a trigger that calls TaskLogic's image capture handler with no event data.
        /// </summary>
        private void AddImageCaptureTrigger(StepResult stepResult)
        {
            AddTaskLogicTrigger(stepResult, nameof(TaskLogic.TriggerActivityImageCaptureAsync));
        }
        /// <summary>
        /// Adds a trigger that calls TaskLogic's activity completion handler with no event data.
        /// </summary>
        private void AddActivityCompleteTrigger(StepResult stepResult)
        {
            AddTaskLogicTrigger(stepResult, nameof(TaskLogic.TriggerActivityCompleteAsync));
        }

        /// <summary>
        /// Each trigger calls the named TaskLogic method by name, so renaming those methods needs
        /// matching nameof updates.
        /// </summary>
        private void AddTaskLogicTrigger(StepResult stepResult, string methodName, object eventData = null)
        {
            // The handler is described by declaring type and method name, not by a delegate.
            var eventTrigger = new EventTrigger
            {
                EventHandler =
                    new MethodInfo { DeclaringType = typeof(TaskLogic), MethodName = methodName },
                EventData = eventData
            };

            // Triggers are appended, so the order of calls on one result sets the order of its
            // triggers.
            stepResult.EventTriggers.Add(eventTrigger);
        }
    }
}
