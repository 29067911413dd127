/*
 * Builds one workflow step that shows every activity of a task on a single scrolling page. Build
 * walks the task's activities in order. For each one, AddActivityStackLayout appends a view
 * template and, when pass/fail is shown, adds step results keyed by activity id. AddDoneButton
 * then appends the closing button and the Default result. The templates list and the results
 * dictionary are filled by these helpers and end up in the returned Step. That step's data source
 * is the supplied result container, so each activity's bindings point into the container's
 * ActivityResults by position.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;
using System.Collections.Generic;
using Xamarin.Forms;
using Elnobex.Mobile.Core.Converters;
using EventTrigger = Elnobex.Mobile.Workflow.EventTrigger;

namespace Elnobex.SmartFlow.Helpers
{
    public class CombinedActivitiesStepBuilder : ICombinedActivitiesStepBuilder
    {
        /// <summary>
        /// Supplies the entry-method views for each activity; this class only adds the name,
        /// description, pass/fail and completion parts around them.
        /// </summary>
        private readonly IActivityTemplateBuilder _activityTemplateBuilder;

        public CombinedActivitiesStepBuilder(IActivityTemplateBuilder activityTemplateBuilder) => _activityTemplateBuilder = activityTemplateBuilder;

        public Step Build(TaskDefinition taskDefinition, TaskResultContainer taskResultContainer, string nextStepId, StepResult backResult)
        {
            var templates = new List<ContentDefinition>();
            var stepResults = new Dictionary<string, StepResult>();

            // The index i ties activity i to ActivityResults[i] of the data source, so the
            // container's results must line up with the task's activities in the same order; three
            // activities get the paths DataSource.ActivityResults[0] through
            // DataSource.ActivityResults[2].
            for (int i = 0; i < taskDefinition.Activities.Count; i++)
            {
                AddActivityStackLayout(taskDefinition.Activities[i], $"DataSource.ActivityResults[{i}]", stepResults, templates);
            }

            // Called after the loop so the Done button is the last template on the page, and so
            // the Default result sits alongside the per-activity results.
            AddDoneButton(nextStepId, templates, stepResults);

            return new Step
            {
                Id = nameof(TaskFlowBuilder.StepIds.TaskActivityStep),
                Title = taskDefinition.Name,
                ViewModelType = typeof(EmptyPageViewModel),
                PageDefinition = new PageDefinition
                {
                    Layouts = new List<LayoutDefinition>
                    {
                        new LayoutDefinition
                        {
                            // Every activity template and the Done button sit in this one layout,
                            // in the order they were added.
                            LayoutName = "Header",
                            Templates = templates,
                        }
                    }
                },
                DataSource = taskResultContainer,
                Results = stepResults,
                RestoreVerticalScrollPositionOnAppearing = true,
                BackResult = backResult
            };
        }

        /// <summary>
        /// Adds a Done button bound to CompleteStepCommand and a Default result that changes to
        /// nextStepId and fires TaskLogic.TriggerCombinedActivityCompleteAsync; Dictionary.Add
        /// throws if a Default key is already present.
        /// </summary>
        private void AddDoneButton(string nextStepId, List<ContentDefinition> templates, Dictionary<string, StepResult> stepResults)
        {
            templates.Add(
                new ContentDefinition
                {
                    TemplateId = nameof(StackLayout),
                    Views = new List<ViewDefinition>
                    {
                        new StackLayoutDefinition
                        {
                            ViewName = "StackLayout1",
                            ViewDefinitions = new List<ViewDefinition>
                            {
                                new ButtonDefinition
                                {
                                    Text = Strings.Done,
                                    CommandBindingPath = "CompleteStepCommand",
                                    StyleClass = "PrimaryButton"
                                }
                            }
                        }
                    }
                }
            );

            stepResults.Add("Default", new ChangeStepStepResult(nextStepId));
            // The trigger is attached to the stored result through the dictionary lookup and
            // carries no event data, unlike the per-activity triggers.
            stepResults["Default"].EventTriggers.Add(new EventTrigger { EventHandler = new MethodInfo { DeclaringType = typeof(TaskLogic), MethodName = nameof(TaskLogic.TriggerCombinedActivityCompleteAsync) } });
        }

        /// <summary>
        /// Each activity's block is stacked in a fixed order: name label, optional description,
        /// entry-method views from the template builder, pass/fail buttons with their completion
        /// label when enabled, and a spacer at the end.
        /// </summary>
        private void AddActivityStackLayout(ActivityDefinition activity, string activityResultBindingPath, Dictionary<string, StepResult> stepResults, List<ContentDefinition> templates)
        {
            // Thickness takes left, top, right and bottom, so only a bottom margin of 2 separates
            // the blocks.
            var activityStackLayout = new StackLayoutDefinition
            {
                ViewName = "StackLayout1",
                ViewDefinitions = new List<ViewDefinition> { CreateActivityNameLabelDefinition(activity) },
                Margin = new Thickness(0, 0, 0, 2)
            };

            // A null, empty or whitespace-only description adds no label under the name.
            if (!string.IsNullOrWhiteSpace(activity.Description))
            {
                activityStackLayout.ViewDefinitions.Add(CreateActivityDescriptionLabelDefinition(activity));
            }

            _activityTemplateBuilder.AddEntryMethodViewDefinitions(activity, activityStackLayout, activityResultBindingPath);

            AddCombinedActivityPassFailNa(activity, activityStackLayout, stepResults, activityResultBindingPath);

            AddVerticalSpacer(activityStackLayout);

            templates.Add(
                new ContentDefinition
                {
                    TemplateId = typeof(StackLayout).Name,
                    Views = new List<ViewDefinition> { activityStackLayout }
                }
            );
        }

        /// <summary>
        /// The spacer is an empty stack layout whose only effect is its requested height of 20.
        /// </summary>
        private void AddVerticalSpacer(StackLayoutDefinition stackLayoutDefinition)
        {
            stackLayoutDefinition.ViewDefinitions.Add(
                new StackLayoutDefinition
                {
                    ViewDefinitions = new List<ViewDefinition>(),
                    HeightRequest = 20
                }
            );
        }

        /// <summary>
        /// Mandatory activities get a "* " prefix, so an activity named Seal check shows as "* Seal
        /// check".
        /// </summary>
        private LabelDefinition CreateActivityNameLabelDefinition(ActivityDefinition activity)
        {
            return new LabelDefinition
            {
                ViewName = nameof(Strings.Title),
                Text = activity.Mandatory ? $"* {activity.Name}" : activity.Name,
                StyleClass = "LabelBodyHeader",
            };
        }

        private LabelDefinition CreateActivityDescriptionLabelDefinition(ActivityDefinition activity)
        {
            return new LabelDefinition
            {
                ViewName = nameof(Strings.Title),
                Text = activity.Description
            };
        }

        /// <summary>
        /// Text and visibility bind to the same ActivityCompletionAsStringWithClauseResult
        /// property, with StringIsPopulatedConverter deciding visibility from that string, and the
        /// text colour follows ActivityCompletionColor.
        /// </summary>
        private LabelDefinition CreateActivityCompletionLabel(string activityResultBindingPath)
        {
            return new LabelDefinition
            {
                ViewName = nameof(Strings.Title),
                TextBindingPath = $"{activityResultBindingPath}.ActivityCompletionAsStringWithClauseResult",
                IsVisibleBindingPath = $"{activityResultBindingPath}.ActivityCompletionAsStringWithClauseResult",
                IsVisibleConverter = nameof(StringIsPopulatedConverter),
                TextColorBindingPath = $"{activityResultBindingPath}.ActivityCompletionColor",
            };
        }

        /// <summary>
        /// Does nothing unless FailOrPass.Visible is set. Each button sends
        /// CompleteStepWithResultCommand with a parameter equal to a results key built from the
        /// action name and the activity id. Activity 7 produces FailActivity_7 and PassActivity_7,
        /// plus NotApplicableActivity_7 when N/A is allowed. Each of those results fires the
        /// matching TaskLogic trigger with the activity as event data. Two activities that share an
        /// id and both show pass/fail would make Dictionary.Add throw.
        /// </summary>
        private void AddCombinedActivityPassFailNa(ActivityDefinition activity, StackLayoutDefinition activityStackLayout, Dictionary<string, StepResult> stepResults, string activityResultBindingPath)
        {
            if (activity.FailOrPass.Visible)
            {
                var buttonStackLayout = new StackLayoutDefinition
                {
                    ViewName = "StackLayout1",
                    Orientation = StackOrientation.Horizontal,
                    ViewDefinitions = new List<ViewDefinition>
                    {
                        new ButtonDefinition
                        {
                            Text = Strings.Fail,
                            CommandBindingPath = $"{nameof(StepViewModelBase.CompleteStepWithResultCommand)}",
                            CommandParameter = $"{nameof(TaskLogic.FailActivity)}_{activity.Id}",
                            StyleClass = "WarningButton",
                        },
                        new ButtonDefinition
                        {
                            Text = Strings.Pass,
                            CommandBindingPath = $"{nameof(StepViewModelBase.CompleteStepWithResultCommand)}",
                            CommandParameter = $"{nameof(TaskLogic.PassActivity)}_{activity.Id}",
                            StyleClass = "PositiveButton",
                        }
                    }
                };

                stepResults.Add($"{nameof(TaskLogic.FailActivity)}_{activity.Id}", new StepResult());
                stepResults.Add($"{nameof(TaskLogic.PassActivity)}_{activity.Id}", new StepResult());

                stepResults[$"{nameof(TaskLogic.FailActivity)}_{activity.Id}"].EventTriggers.Add(new EventTrigger { EventHandler = new MethodInfo { DeclaringType = typeof(TaskLogic), MethodName = nameof(TaskLogic.TriggerFailCombinedActivityAsync) }, EventData = activity });
                stepResults[$"{nameof(TaskLogic.PassActivity)}_{activity.Id}"].EventTriggers.Add(new EventTrigger { EventHandler = new MethodInfo { DeclaringType = typeof(TaskLogic), MethodName = nameof(TaskLogic.TriggerPassCombinedActivityAsync) }, EventData = activity });

                // The N/A button is appended after Fail and Pass, and its result is registered
                // only here, so activities without AllowNa have no NotApplicableActivity key.
                if (activity.FailOrPass.AllowNa)
                {
                    buttonStackLayout.ViewDefinitions.Add(
                        new ButtonDefinition
                        {
                            Text = Strings.NA,
                            CommandBindingPath = $"{nameof(StepViewModelBase.CompleteStepWithResultCommand)}",
                            CommandParameter = $"{nameof(TaskLogic.NotApplicableActivity)}_{activity.Id}",
                            StyleClass = "FlatButton",
                        });

                    stepResults.Add($"{nameof(TaskLogic.NotApplicableActivity)}_{activity.Id}", new StepResult());
                    stepResults[$"{nameof(TaskLogic.NotApplicableActivity)}_{activity.Id}"].EventTriggers.Add(new EventTrigger { EventHandler = new MethodInfo { DeclaringType = typeof(TaskLogic), MethodName = nameof(TaskLogic.TriggerNotApplicableCombinedActivityAsync) }, EventData = activity });
                }

                // The completion label goes below the buttons and is added only for activities
                // that show pass/fail.
                activityStackLayout.ViewDefinitions.Add(buttonStackLayout);
                activityStackLayout.ViewDefinitions.Add(CreateActivityCompletionLabel(activityResultBindingPath));
            }
        }
    }
}
