/*
 * Sets up the gross-weight step for one bulk delivery site visit. Depending on the mode passed in,
 * it either shows a weight entry page or fills in the weight without any page. The constructor
 * routes the flow's start and completion events to BulkDeliveryLogic. In the three ShowInterface
 * modes it adds one page whose labels and entry bind to a FlowData instance; the page's completion
 * also runs the gross weight validation. In UseLoadedWeight and UseTareWeight it copies FlowData's
 * maximum or minimum weight into VehicleGrossWeight instead. FlowData reads that range from the
 * visit's first consignment when it is constructed, so the range is set before any page binds to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Workflows
{
    public class BulkDeliveryWeightFlow : WorkflowBase
    {
        public const int ShowWeightEvaluation = 1;
        public const int AutoWeightEvaluation = 2;

        /// <summary>
        /// Builds nothing: no data, steps or event overrides are set, so every property keeps its
        /// default value.
        /// </summary>
        public BulkDeliveryWeightFlow()
        {
        }

        public BulkDeliveryWeightFlow(SiteVisit siteVisit, FlowMode mode)
        {
            var resource = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();
            Mode = mode;
            // The journey id comes from the current user session, not from siteVisit, so a journey
            // must already be loaded in the session when this runs.
            JourneyId = App.TmcUserSession.JourneyFlowData.Journey.JourneyId;
            JourneyDropId = siteVisit.JourneyDropId;
            // Created before the step so that the step's Config and DataSource, and the Use*
            // branches below, all share this one FlowData.
            Data = new FlowData(siteVisit);
            MenuTags = new[] { "Default" };
            // Each handler is named by declaring type and method name rather than passed as a
            // delegate. The workflow engine calls BulkDeliveryLogic's methods in place of the
            // flow's own OnStarted and OnCompleted.
            EventOverrides = new List<EventOverride>
            {
                new EventOverride
                {
                    EventName = nameof(OnStarted),
                    EventHandler = new Elnobex.Mobile.Workflow.MethodInfo
                    {
                        DeclaringType = typeof(BulkDeliveryLogic),
                        MethodName = nameof(BulkDeliveryLogic.OnWeightFlowStarted)
                    }
                },
                new EventOverride
                {
                    EventName = nameof(OnCompleted),
                    EventHandler = new Elnobex.Mobile.Workflow.MethodInfo
                    {
                        DeclaringType = typeof(BulkDeliveryLogic),
                        MethodName = nameof(BulkDeliveryLogic.OnWeightFlowCompleted)
                    }
                }
            };
            // All three interface modes build the same page; they differ only in the extra button
            // inserted after AddStep. Any other mode adds no step at all.
            if (mode == FlowMode.ShowInterface || mode == FlowMode.ShowInterfaceAllowEmpty || mode == FlowMode.ShowInterfaceAllowFull)
            {
                // The single "Default" result completes the whole flow. DataSource is Data, so
                // every "DataSource." binding path on the page resolves against FlowData.
                var weightEntryStep = new Step
                {
                    Id = StepIds.WeightEntry,
                    Title = resource.GetString("GrossWeight"),
                    ViewModelType = typeof(FinalWeightViewModel),
                    Config = new FinalWeightViewModel.FinalWeightViewModelConfig(Data),
                    Results = new Dictionary<string, Mobile.Workflow.StepResults.StepResult>
                    {
                        {
                            "Default",
                            new Mobile.Workflow.StepResults.CompleteFlowStepResult()
                        }
                    },
                    DataSource = Data,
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
                                                Text = resource.GetString("DeliveryGrossWeightText")
                                            }
                                        }
                                    },
                                    new ContentDefinition
                                    {
                                        TemplateId = "TextFrame",
                                        Views = new List<ViewDefinition>
                                        {
                                            new LabelDefinition
                                            {
                                                // Shows the name of the visit's site, read through
                                                // FlowData.SiteVisit.
                                                ViewName = "Text",
                                                TextBindingPath = "DataSource.SiteVisit.Site.Name"
                                            }
                                        }
                                    },
                                    new ContentDefinition
                                    {
                                        TemplateId = "SingleEntry",
                                        Views = new List<ViewDefinition>
                                        {
                                            new LabelDefinition
                                            {
                                                // The entry below takes numeric input of at most
                                                // five characters with two decimal places (for
                                                // example "12.50"). It writes into the string
                                                // VehicleGrossWeight, so the value stays text until
                                                // validation.
                                                ViewName = "Title",
                                                Text = resource.GetString("EnterGrossWeight")
                                            },
                                            new EntryDefinition
                                            {
                                                ViewName = "Entry",
                                                Keyboard = EntryDefinition.KeyboardType.Numeric,
                                                MaxLength = 5,
                                                UseDecimal = true,
                                                DecimalPlace = 2,
                                                TextBindingPath = "DataSource.VehicleGrossWeight",
                                                AutomationId = "GrossWeightWeightEntryAutomationId"
                                            }
                                        }
                                    },
                                    new ContentDefinition
                                    {
                                        TemplateId = "TextFrame",
                                        Views = new List<ViewDefinition>
                                        {
                                            new LabelDefinition
                                            {
                                                // This label and the one for MaximumWeightText are
                                                // empty when FlowData parsed a limit. They show a
                                                // not-available message when it did not.
                                                ViewName = "Text",
                                                TextBindingPath = "DataSource.MinimumWeightText"
                                            }
                                        }
                                    },
                                    new ContentDefinition
                                    {
                                        TemplateId = "TextFrame",
                                        Views = new List<ViewDefinition>
                                        {
                                            new LabelDefinition
                                            {
                                                ViewName = "Text",
                                                TextBindingPath = "DataSource.MaximumWeightText"
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
                // Added before the mode-specific buttons so that their Insert at index 0 places
                // them ahead of Continue.
                weightEntryStep.PageDefinition.Buttons.Add(new ButtonDefinition
                {
                    Text = resource.GetString("Continue"),
                    CommandBindingPath = "CompleteStepCommand",
                    StyleClass = "PrimaryButton"
                });
                // After this call Steps.Last() is the weight entry step, and the code below edits
                // it through that reference.
                AddStep(weightEntryStep);

                // With ShowInterfaceAllowEmpty the page gains a TrailerEmpty button bound to
                // SetEmptyWeightCommand. With ShowInterfaceAllowFull it gains a FullLoad button
                // bound to SetFullWeightCommand. Plain ShowInterface keeps Continue only.
                if (mode == FlowMode.ShowInterfaceAllowEmpty)
                {
                    Steps.Last().PageDefinition.Buttons.Insert(0, new ButtonDefinition
                    {
                        Text = resource.GetString("TrailerEmpty"),
                        CommandBindingPath = "SetEmptyWeightCommand",
                        StyleClass = "FlatButton"
                    });
                }
                else if (mode == FlowMode.ShowInterfaceAllowFull)
                {
                    Steps.Last().PageDefinition.Buttons.Insert(0, new ButtonDefinition
                    {
                        Text = resource.GetString("FullLoad"),
                        CommandBindingPath = "SetFullWeightCommand",
                        StyleClass = "FlatButton"
                    });
                }
                // Attached to the Default result, so TriggerValidateGrossWeightAsync runs whenever
                // the page completes, in every interface mode.
                Steps.Last().Results["Default"].EventTriggers.Add(new EventTrigger()
                {
                    EventHandler = new Elnobex.Mobile.Workflow.MethodInfo
                    {
                        DeclaringType = typeof(BulkDeliveryLogic),
                        MethodName = nameof(BulkDeliveryLogic.TriggerValidateGrossWeightAsync)
                    }
                });
            }
            else if (mode == FlowMode.UseLoadedWeight)
            {
                // No page is shown; the gross weight becomes the parsed maximum. The range was
                // parsed with the default locale but is formatted here with the current culture,
                // so 24500.5 becomes "24500,5" under a comma-decimal culture. If that limit did
                // not parse, this writes "0".
                Data.VehicleGrossWeight = Data.MaximumWeight.ToString(CultureInfo.CurrentCulture);
            }
            else if (mode == FlowMode.UseTareWeight)
            {
                // Same as the loaded case, but uses the minimum. This is "0" when the
                // consignment's Info1 did not parse or there was no consignment.
                Data.VehicleGrossWeight = Data.MinimumWeight.ToString(CultureInfo.CurrentCulture);
            }
        }

        public SiteVisit SiteVisit { get; set; }

        public FlowMode Mode { get; set; }

        public int JourneyId { get; set; }

        public int JourneyDropId { get; set; }

        public FlowData Data { get; set; }

        /// <summary>
        /// ShowInterface shows the page with Continue only. The AllowEmpty and AllowFull variants
        /// add one extra button. UseLoadedWeight and UseTareWeight add no page and set the gross
        /// weight from the maximum or minimum respectively.
        /// </summary>
        public enum FlowMode
        {
            ShowInterface,
            ShowInterfaceAllowEmpty,
            ShowInterfaceAllowFull,
            UseLoadedWeight,
            UseTareWeight
        }

        public static class StepIds
        {
            public const string WeightEntry = "WeightEntry";
        }

        /// <summary>
        /// Data shared by the page bindings and the Use* modes. Only VehicleGrossWeight raises
        /// change notification; the limits and their texts are meant to be fixed once
        /// SetWeightRange has run.
        /// </summary>
        public class FlowData : ObservableBase
        {
            private readonly ILocalisation _localisation;
            private readonly IWorkflowResourceManager _resourceManager;
            private string _vehicleGrossWeight;

            /// <summary>
            /// Resolves the services only. SiteVisit stays null and both Available flags stay
            /// false, so both limit texts show their not-available messages.
            /// </summary>
            public FlowData()
            {
                _localisation = IoC.ServiceLocator.Resolve<ILocalisation>();
                _resourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();
            }

            /// <summary>
            /// Chains to this() first because SetWeightRange needs _localisation to be resolved
            /// before it parses.
            /// </summary>
            public FlowData(SiteVisit siteVisit) : this()
            {
                SiteVisit = siteVisit;
                SetWeightRange();
            }

            public string VehicleGrossWeight
            {
                get => _vehicleGrossWeight;
                // SetProperty notifies bindings, so the entry shows values that code assigns, such
                // as the Use* mode values.
                set => SetProperty(ref _vehicleGrossWeight, value);
            }

            public string VehicleGrossWeightTallyNumber { get; set; }

            public bool MaximumWeightAvailable { get; set; }

            public double MaximumWeight { get; set; }

            public bool MinimumWeightAvailable { get; set; }

            public double MinimumWeight { get; set; }

            public SiteVisit SiteVisit { get; set; }

            /// <summary>
            /// Empty when the limit parsed; otherwise the localised not-available message.
            /// </summary>
            public string MinimumWeightText => MinimumWeightAvailable
                ? string.Empty
                : _resourceManager.GetString("LoadedTareWeightNotAvailableForValidation");

            public string MaximumWeightText => MaximumWeightAvailable
                ? string.Empty
                : _resourceManager.GetString("LoadedGrossWeightNotAvailableForValidation");

            /// <summary>
            /// Reads only the first consignment. Info1 gives the minimum and Info3 the maximum,
            /// each parsed with NumberStyles.Any in the default locale. A failed parse sets the
            /// flag false and the weight 0. If the locale uses "," for thousands, "12,340.5" gives
            /// 12340.5. With no consignments, both flags stay false and both weights stay 0.
            /// </summary>
            private void SetWeightRange()
            {
                var consignment = SiteVisit.Consignments.FirstOrDefault();
                if (consignment != null)
                {
                    MinimumWeightAvailable = double.TryParse(consignment.Info1, System.Globalization.NumberStyles.Any,
                        _localisation.DefaultLocale,
                        out var tare);
                    MinimumWeight = tare;

                    MaximumWeightAvailable = double.TryParse(consignment.Info3, System.Globalization.NumberStyles.Any,
                        _localisation.DefaultLocale,
                        out var gross);
                    MaximumWeight = gross;
                }
            }
        }

        public DateTime GrossWeightStartTime { get; set; }
    }
}
