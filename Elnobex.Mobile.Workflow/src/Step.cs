/*
 * Base unit of a workflow. It holds a step's identity, display settings and per-step data, plus
 * the named results that decide what happens next, and it moves the step from Pending through
 * Active and Completing to Complete. Start marks the step Active and prepares StepData.
 * CompleteStep shows a busy modal, runs the chosen result's triggers and resolves evaluated
 * results recursively, then records the result, raises Completed and lets the result act on the
 * workflow. The constructor resolves the logger and navigation service from ServiceLocator, so
 * both must be registered before any step is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow.Pages;
using Elnobex.Mobile.Workflow.StepResults;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Elnobex.Mobile.Workflow
{
    public class Step
    {
        /// <summary>
        /// Completing blocks a second CompleteStep while one is running; GoBack returns a step to
        /// Pending only for a ChangeStepStepResult back result.
        /// </summary>
        public enum StepStatus
        {
            Pending,
            Active,
            Completing,
            Complete
        }

        /// <summary>
        /// The key that the parameterless and bool overloads of CompleteStep look up in Results; a
        /// step with no entry under it throws when completed that way.
        /// </summary>
        public const string DefaultResult = "Default";

        /// <summary>
        /// Raised after Status is Complete and Result is set, but before the result acts on the
        /// workflow.
        /// </summary>
        public event EventHandler Completed;

        private string _title;

        public IWorkflow Workflow { get; set; }

        public string Id { get; set; }

        public string Title
        {
            // Blank titles fall back to Id, e.g. Id "Scan" with Title "  " reads as "Scan"; the
            // constructor sets "", so Title shows Id until it is assigned.
            get
            {
                if (!string.IsNullOrWhiteSpace(_title))
                {
                    return _title;
                }

                return Id;
            }
            set => _title = value;
        }

        public string TitleSourceProperty { get; set; }

        public string[] MenuTags { get; set; }

        public string[] ToolbarTags { get; set; }

        public StepConfig Config { get; set; }

        public StepDataSettings StepDataSettings { get; set; }

        public object StepData { get; set; }

        public bool RestoreVerticalScrollPositionOnAppearing { get; set; } = false;

        public int VerticalScrollPosition { get; set; } = 0;

        public object DataSource { get; set; }

        public bool IsPopup { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// JsonProperty lets Json.NET write Status and Result on deserialization even though their
        /// setters are not public.
        /// </summary>
        [JsonProperty]
        public StepStatus Status { get; internal set; }

        [JsonProperty]
        public StepResult Result { get; private set; }

        public Dictionary<string, StepResult> Results { get; set; }

        public StepResult BackResult { get; set; }

        [JsonProperty]
        public List<EventOverride> EventOverrides { get; set; }

        public EventHelper EventHelper { get; set; }

        public Type ViewModelType { get; set; }

        public PageDefinition PageDefinition { get; set; }

        /// <summary>
        /// Back is possible only with a BackResult; StepViewModelBase uses this as BackCommand's
        /// CanExecute.
        /// </summary>
        public bool IsBackAllowed => BackResult != null;

        public bool HasInterface => ViewModelType != null;

        protected bool RunTriggersSynchronously { get; set; } = false;

        protected ILogger Logger { get; private set; }

        private INavigationService NavigationService { get; }

        public Step()
        {
            Logger = ServiceLocator.Resolve<ILogger>();
            NavigationService = ServiceLocator.Resolve<INavigationService>();

            EventOverrides = new List<EventOverride>();
            EventHelper = new EventHelper();
            Results = new Dictionary<string, StepResult>();
            Title = "";
        }

        public virtual void Start()
        {
            Logger.LogMessage(LogLevel.Info, "Start Id=" + Id);

            OnStarting();

            StartTime = DateTime.Now;

            Status = StepStatus.Active;

            SetStepData();
        }

        private void SetStepData()
        {
            if (StepDataSettings?.DataType != null)
            {
                // New data is created when none exists or PersistData is false; with PersistData
                // true, existing StepData is kept when the step starts again. DataType needs a
                // public parameterless constructor for Activator.CreateInstance.
                if (StepData == null || StepDataSettings.PersistData == false)
                {
                    StepData = Activator.CreateInstance(StepDataSettings.DataType);
                }
            }
        }

        public virtual void OnStarting()
        {
            // Runs before StartTime and Status are set, so any override sees the step's previous
            // status.
            EventHelper.ExecuteOverride(Workflow, EventOverrides, nameof(OnStarting));
        }

        public async Task CompleteStep()
        {
            await CompleteStep(DefaultResult);
        }

        public async Task CompleteStep(bool force)
        {
            await CompleteStep(DefaultResult, force);
        }

        public async Task CompleteStep(string key)
        {
            await CompleteStep(key, false);
        }

        public async Task CompleteStep(string key, bool force)
        {
            // An unknown key throws, e.g. CompleteStep("Next") when Results only holds "Default".
            if (!Results.ContainsKey(key))
            {
                throw new InvalidOperationException("CompleteStep Not Found key=" + key);
            }

            await CompleteStep(Results[key], force);
        }

        public async Task CompleteStep(StepResult result)
        {
            await CompleteStep(result, false);
        }

        public async Task CompleteStep(StepResult result, bool forceComplete)
        {
            var eventId = Logger.StartTimedEvent();

            Logger.LogMessage(LogLevel.Info, $"{nameof(CompleteStep)} StepId={Id} Status={Status} result={result} force={forceComplete}");

            // The busy page is pushed before the status check, so each exit path below pops it.
            await PushBusyPage();

            // A repeated call while Completing or Complete is ignored unless forced, e.g. a double
            // tap that is logged as "Button Bashing". The evaluated path below forces because
            // Status is already Completing.
            if ((Status == StepStatus.Completing || Status == StepStatus.Complete) && !forceComplete)
            {
                Logger.LogMessage(LogLevel.Info, $"{nameof(CompleteStep)} Id={Id} Status={Status}");
                Logger.CompleteTimedEvent(eventId, "Processing", GetCompleteStepTimedEventProperties(Id, "Button Bashing"));

                await PopBusyPage();

                return;
            }

            // Set before the triggers are awaited, so a re-entrant call during them hits the guard
            // above.
            Status = StepStatus.Completing;

            if (!await ExecuteTriggers(result))
            {
                // After a failed trigger the step returns to Active and can be completed again;
                // Result is left unchanged.
                Status = StepStatus.Active;

                await PopBusyPage();

                Logger.CompleteTimedEvent(eventId, "Processing", GetCompleteStepTimedEventProperties(Id, "Trigger Failed"));

                return;
            }

            // The evaluated result's own triggers have already run. Evaluate then picks the next
            // result, which is completed with force and runs its own triggers. That inner call
            // finds a BusyPopupPage on top and skips pushing another, then pops the existing one,
            // so this path returns without popping.
            if (result is EvaluatedStepResult evaluatedResult)
            {
                var nextResult = await evaluatedResult.Evaluate(Workflow);
                await CompleteStep(nextResult, true);

                Logger.CompleteTimedEvent(eventId, "Processing", GetCompleteStepTimedEventProperties(Id, "Evaluate"));

                return;
            }

            Status = StepStatus.Complete;
            EndTime = DateTime.Now;

            Result = result;

            // Raised before ExecuteResult, so listeners such as a group checking whether every
            // child is Complete see this step as done before the workflow moves on.
            Completed?.Invoke(this, EventArgs.Empty);

            result.ExecuteResult(Workflow);

            await PopBusyPage();

            Logger.CompleteTimedEvent(eventId, "Processing", GetCompleteStepTimedEventProperties(Id, "Complete"));
        }

        private async Task PushBusyPage()
        {
            var page = NavigationService.GetModalStack()?.LastOrDefault();
            
            // Skipping when a busy or back-result page is already on top keeps nested completions
            // from stacking busy pages; a null modal stack gives null here and a page is pushed.
            if (page is BusyPopupPage || page is BackResultPage)
            {
                return;
            }

            await NavigationService.PushModal(new BusyPopupPage(), false);
        }

        private async Task PopBusyPage()
        {
            try
            {
                var page = NavigationService.GetModalStack()?.LastOrDefault();

                // Only a BusyPopupPage is popped. Any exception is logged rather than rethrown, so
                // completion carries on.
                if (!(page is BusyPopupPage))
                {
                    return;
                }

                await NavigationService.PopModal(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
            }
        }

        private static Dictionary<string, object> GetCompleteStepTimedEventProperties(string stepId, string action)
        {
            return new Dictionary<string, object>
            {
                {"Method", $"{nameof(Step)}.{nameof(CompleteStep)}"},
                {"StepId", stepId},
                {"Action", action},
            };
        }

        private async Task<bool> ExecuteTriggers(StepResult result)
        {
            bool executeSuccess;
            if (!RunTriggersSynchronously)
            {
                executeSuccess = await result.ExecuteTriggers(Workflow);
            }
            else
            {
                // Runs the triggers on a thread-pool thread and blocks the calling thread until
                // they finish.
                executeSuccess = Task.Run(() => result.ExecuteTriggers(Workflow)).Result;
            }

            return executeSuccess;
        }

        public async Task<bool> ExecuteTrigger(EventTrigger trigger)
        {
            // A missing workflow, trigger or handler counts as success, so completion is not held
            // up.
            if (Workflow == null || trigger == null || trigger.EventHandler == null)
            {
                return true;
            }

            return await Workflow.ExecuteTrigger(trigger);
        }

        /// <summary>
        /// Unlike CompleteStep, this shows no busy page and has no Completing guard; if triggers
        /// fail, nothing changes.
        /// </summary>
        public async Task GoBack()
        {
            Logger.LogMessage(LogLevel.Info, "GoBack Id=" + Id);

            if (IsBackAllowed)
            {
                if (!await ExecuteTriggers(BackResult))
                {
                    return;
                }

                // Only a step-changing back result marks the step Pending again, so it counts as
                // not yet done and can be started again.
                if (BackResult is ChangeStepStepResult)
                {
                    Status = StepStatus.Pending;
                }

                BackResult.ExecuteResult(Workflow);
            }
        }
    }
}
