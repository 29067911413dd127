/*
 * Defines a vehicle logon workflow of six screens. The driver identifies a trailer by barcode
 * scan, or by manual entry after a PIN step. The driver then identifies the tractor the same way,
 * and the tractor step's Default result completes the flow. One JourneyLogonFlowData instance goes
 * to the four scan and manual steps, so the trailer identified first is available to the tractor
 * steps. Choosing "can't scan" or completing a PIN step fires a calendar-entry trigger in
 * JourneyLogonByVehicleLogic. The trigger is tagged with an override task name, or with the
 * supervisor task name when that override task is not found.
 */
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.SmartFlow.Workflows
{
    /// <summary>
    /// Each step's Results map a result key to what happens next, and "Default" is the normal
    /// outcome. Trailer scan goes to tractor scan, or on CantScan to trailer PIN, then to trailer
    /// manual, then to tractor scan. Tractor scan and tractor manual complete the flow on "Default"
    /// and return to trailer scan on UnsuccessfulResponse. Tractor scan's CantScan leads through
    /// tractor PIN to tractor manual. Back from trailer scan completes the flow, back from tractor
    /// scan returns to trailer scan, and back from a PIN or manual step returns to that vehicle's
    /// scan step.
    /// </summary>
    public class JourneyLogonByVehicleFlow : JourneyLogonFlow
    {
        /// <summary>
        /// These IDs serve both as each step's Id and as the targets of ChangeStepStepResult, so
        /// one constant keeps both ends of a route in step.
        /// </summary>
        public static class StepIds
        {
            /// <summary>
            /// Trailer steps: the scan, the PIN fallback, and the manual entry reached after the
            /// PIN.
            /// </summary>
            public const string TrailerScanStepId = "TrailerScanStepId";
            public const string TrailerPinStepId = "TrailerPinStepId";
            public const string TrailerManualStepId = "TrailerManualStepId";

            /// <summary>
            /// Tractor steps mirror the trailer ones, but use JourneyLogonViewModel instead of
            /// JourneyLogonForTrailerViewModel.
            /// </summary>
            public const string TractorScanStepId = "TractorScanStepId";
            public const string TractorPinStepId = "TractorPinStepId";
            public const string TractorManualStepId = "TractorManualStepId";
        }

        /// <summary>
        /// State shared across steps: the same instance goes into the Config of the four scan and
        /// manual steps and is the DataSource of the two trailer ones, so a trailer ID held here is
        /// visible when the tractor steps run.
        /// </summary>
        public class JourneyLogonFlowData
        {
            public string TrailerId { get; set; }
        }

        /// <summary>
        /// Created once per flow and never replaced, so every step's Config keeps pointing at the
        /// same object.
        /// </summary>
        private readonly JourneyLogonFlowData _data;

        public DateTime StartDateTimeUtc { get; set; }

        /// <summary>
        /// Result key that the tractor scan and manual steps map back to the trailer scan step,
        /// restarting the logon from the trailer.
        /// </summary>
        public const string UnsuccessfulResponse = "UnsuccessfulResponse";

        public JourneyLogonByVehicleFlow()
        {
            // This must be created before the AddStep calls below, because their Config and
            // DataSource capture this reference; assigning it later would leave them holding null.
            _data = new JourneyLogonFlowData();

            var resourceManager = Mobile.IocContainer.IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();
            var taskHelper = Mobile.IocContainer.IoC.ServiceLocator.Resolve<ITaskHelper>();
            MenuTags = new[] { "Default", "OnShiftLogOff" };

            // Looks up the barcode override tasks by name; a null result means the task helper
            // does not know that task.
            var overrideTrailerTask = taskHelper.GetTaskFromName(OverrideTrailerTaskName);
            var overrideTractorTask = taskHelper.GetTaskFromName(OverrideTractorTaskName);

            // Chooses the EventData for the trailer triggers: if no "Trailer BC Override" task is
            // found, "Supervisor" is used instead; otherwise the override name itself is used.
            var overrideTrailerTaskName = overrideTrailerTask == null ? SupervisorTaskName : OverrideTrailerTaskName;
            // Same fallback for the tractor triggers, using "Vehicle BC Override". Each trigger
            // below is attached through Steps.Last() straight after an AddStep, so it lands on the
            // step just added. Reordering these blocks or inserting an AddStep between them would
            // attach a trigger to the wrong step. Trailer and tractor each get a start trigger on
            // the scan step's CantScan result and an import trigger on the PIN step's Default
            // result.
            var overrideTractorTaskName = overrideTractorTask == null ? SupervisorTaskName : OverrideTractorTaskName;

            // Trailer: Scan
            AddStep(new Step
            {
                Id = StepIds.TrailerScanStepId,
                ViewModelType = typeof(JourneyLogonForTrailerViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new ChangeStepStepResult(StepIds.TractorScanStepId) },
                    { CantScanResult, new ChangeStepStepResult(StepIds.TrailerPinStepId) }
                },
                BackResult = new CompleteFlowStepResult(),
                Config = new JourneyLogonForTrailerViewModel.Config(false, _data),
                DataSource = _data
            });

            // Trailer: Barcode Override
            Steps.Last().Results[CantScanResult].EventTriggers.Add(new EventTrigger
            {
                EventHandler = new Mobile.Workflow.MethodInfo
                {
                    DeclaringType = typeof(JourneyLogonByVehicleLogic),
                    MethodName = nameof(JourneyLogonByVehicleLogic.TriggerSendCalendarEntryStartAsync)
                },
                EventData = overrideTrailerTaskName
            });

            // Trailer: Pin
            AddStep(new Step
            {
                Id = StepIds.TrailerPinStepId,
                Title = resourceManager.GetString("PinValidation"),
                ViewModelType = typeof(PinValidationViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new ChangeStepStepResult(StepIds.TrailerManualStepId) }
                },
                Config = new PinValidationViewModel.PinValidationConfig
                {
                    PromptText = resourceManager.GetString("EnterPin"),
                    InvalidText = resourceManager.GetString("InvalidPin")
                },
                BackResult = new ChangeStepStepResult(StepIds.TrailerScanStepId)
            });

            // Trailer: Pin Override
            Steps.Last().Results["Default"].EventTriggers.Add(new EventTrigger
            {
                EventHandler = new Mobile.Workflow.MethodInfo
                {
                    DeclaringType = typeof(JourneyLogonByVehicleLogic),
                    MethodName = nameof(JourneyLogonByVehicleLogic.TriggerSendCalendarEntryImportAsync)
                },
                EventData = overrideTrailerTaskName
            });

            // Trailer: Manual
            AddStep(new Step
            {
                Id = StepIds.TrailerManualStepId,
                ViewModelType = typeof(JourneyLogonForTrailerViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new ChangeStepStepResult(StepIds.TractorScanStepId) }
                },
                BackResult = new ChangeStepStepResult(StepIds.TrailerScanStepId),
                PageDefinition = new PageDefinition
                {
                    Buttons = new List<ButtonDefinition>
                    {
                        new ButtonDefinition
                        {
                            // The command is bound by name on the step's view model.
                            Text = resourceManager.GetString("Continue"),
                            StyleClass = "PrimaryButton",
                            CommandBindingPath = nameof(JourneyLogonForTrailerViewModel.ContinueCommand)
                        }
                    }
                },
                Config = new JourneyLogonForTrailerViewModel.Config(true, _data),
                DataSource = _data
            });

            // Tractor: Scan
            AddStep(new Step
            {
                Id = StepIds.TractorScanStepId,
                ViewModelType = typeof(JourneyLogonViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new CompleteFlowStepResult() },
                    { CantScanResult, new ChangeStepStepResult(StepIds.TractorPinStepId) },
                    { UnsuccessfulResponse, new ChangeStepStepResult(StepIds.TrailerScanStepId) }
                },
                BackResult = new ChangeStepStepResult(StepIds.TrailerScanStepId),
                Config = new JourneyLogonViewModel.Config(false, _data)
            });

            // Tractor: Barcode Override
            Steps.Last().Results[CantScanResult].EventTriggers.Add(new EventTrigger
            {
                EventHandler = new Mobile.Workflow.MethodInfo
                {
                    DeclaringType = typeof(JourneyLogonByVehicleLogic),
                    MethodName = nameof(JourneyLogonByVehicleLogic.TriggerSendCalendarEntryStartAsync)
                },
                EventData = overrideTractorTaskName
            });

            // Tractor: Pin
            AddStep(new Step
            {
                Id = StepIds.TractorPinStepId,
                Title = resourceManager.GetString("PinValidation"),
                ViewModelType = typeof(PinValidationViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new ChangeStepStepResult(StepIds.TractorManualStepId) }
                },
                Config = new PinValidationViewModel.PinValidationConfig
                {
                    PromptText = resourceManager.GetString("EnterPin"),
                    InvalidText = resourceManager.GetString("InvalidPin")
                },
                BackResult = new ChangeStepStepResult(StepIds.TractorScanStepId)
            });

            // Tractor: Pin Override
            Steps.Last().Results["Default"].EventTriggers.Add(new EventTrigger
            {
                EventHandler = new Mobile.Workflow.MethodInfo
                {
                    DeclaringType = typeof(JourneyLogonByVehicleLogic),
                    MethodName = nameof(JourneyLogonByVehicleLogic.TriggerSendCalendarEntryImportAsync)
                },
                EventData = overrideTractorTaskName
            });

            // Tractor: Manual
            AddStep(new Step
            {
                Id = StepIds.TractorManualStepId,
                ViewModelType = typeof(JourneyLogonViewModel),
                Results = new Dictionary<string, StepResult>
                {
                    { "Default", new CompleteFlowStepResult() },
                    { UnsuccessfulResponse, new ChangeStepStepResult(StepIds.TrailerScanStepId) }
                },
                BackResult = new ChangeStepStepResult(StepIds.TractorScanStepId),
                PageDefinition = new PageDefinition
                {
                    Buttons = new List<ButtonDefinition>
                    {
                        new ButtonDefinition
                        {
                            // This button submits the manual tractor entry and is bound by name to
                            // LogonCommand on the step's JourneyLogonViewModel. Like tractor scan,
                            // this step completes the flow on "Default" and returns to trailer
                            // scan on UnsuccessfulResponse, but it has no CantScan route. Both
                            // manual steps pass true as the first Config argument, where both scan
                            // steps pass false.
                            Text = resourceManager.GetString("Logon"),
                            StyleClass = "PrimaryButton",
                            CommandBindingPath = nameof(JourneyLogonViewModel.LogonCommand)
                        }
                    }
                },
                Config = new JourneyLogonViewModel.Config(true, _data)
            });
        }

        /// <summary>
        /// Result key for the "can't scan" choice on the trailer and tractor scan steps, routing
        /// each to its PIN step. Being const, these values are usable in the constructor above.
        /// </summary>
        public const string CantScanResult = "CantScan";
        /// <summary>
        /// EventData used when an override task cannot be found.
        /// </summary>
        public const string SupervisorTaskName = "Supervisor";
        /// <summary>
        /// Task names looked up through ITaskHelper in the constructor.
        /// </summary>
        public const string OverrideTrailerTaskName = "Trailer BC Override";
        public const string OverrideTractorTaskName = "Vehicle BC Override";
    }
}
