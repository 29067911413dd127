/*
 * Handles the workflow callbacks for a bulk delivery site visit and its weight sub-flow. It stamps
 * start times on the site and weight flows, and records the chosen delivery status on the site
 * visit. It checks the entered gross weight, then completes site departure and the journey. Task
 * definitions are looked up by name through the task helper. Start messages are skipped when a
 * task is not found, but the gross-weight and survey imports are still sent with a null task
 * result and a default time classification. Each import measures from a start time set by an
 * earlier callback, so the matching start trigger must run first.
 */
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;
using System;
using System.Linq;
using System.Threading.Tasks;

using TMC = Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using SmartFlowData = Elnobex.SmartFlow.Data;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class BulkDeliveryLogic : SiteVisitLogic
    {
        #region Task Names

        /// <summary>
        /// Id of the step group that TriggerCreateFinalWeightFlowAsync fills with weight steps;
        /// steps whose Id matches but are not StepGroupStep are ignored.
        /// </summary>
        private const string FinalWeightStepId = "FinalWeight";
        /// <summary>
        /// Task names looked up through the task helper; the same strings are passed as the
        /// calendar entry text when an import is sent.
        /// </summary>
        private const string BulkDeliveryGrossWeightTaskName = "Gross Weight (D)";
        private const string SurveyTaskName = "Survey";
        private const string PartBulkDeliveryTaskName = "Part Bulk Delivery";
        private const string DischargePermissionTaskName = "Discharge Permission";

        #endregion

        /// <summary>
        /// Both helpers are resolved once from the service locator in the constructor and used by
        /// every calendar entry method below.
        /// </summary>
        private readonly Helpers.ITaskHelper _taskHelper;
        private readonly Helpers.ILocalisation _localisation;

        public BulkDeliveryLogic(BaseLogicParameters parameters) : base(parameters)
        {
            _taskHelper = Mobile.IocContainer.IoC.ServiceLocator.Resolve<Helpers.ITaskHelper>();
            _localisation = Mobile.IocContainer.IoC.ServiceLocator.Resolve<Helpers.ILocalisation>();
        }

        /// <summary>
        /// Advances the current site visit to the journey's next one before sending the destination
        /// change, so the sender receives the newly selected visit.
        /// </summary>
        public void OnSiteFlowStarted()
        {
            JourneyFlowData.CurrentSiteVisit = JourneyFlowData.Journey.GetNextSiteVisit;
            var siteDestinationChangeSender = new SiteDestinationChangeSender();
            siteDestinationChangeSender.SendSiteDestinationChange(JourneyFlowData.Journey, JourneyFlowData.CurrentSiteVisit);
        }

        /// <summary>
        /// The start time is set before the task lookup, so it exists even when the task is
        /// missing; OnWeightFlowCompleted uses it as the start of the import period.
        /// </summary>
        public void OnWeightFlowStarted(WorkflowArgs workflowArgs)
        {
            var flow = (BulkDeliveryWeightFlow)workflowArgs.Workflow;
            flow.GrossWeightStartTime = DateTime.UtcNow;

            var calendarEntryTask = _taskHelper.GetTaskFromName(BulkDeliveryGrossWeightTaskName);
            if (calendarEntryTask == null)
            {
                return;
            }

            // The task's values are read into locals here, on the calling thread, and the
            // background send below uses them.
            int taskId = calendarEntryTask.Id;
            char taskTimeClassification = calendarEntryTask.TimeClassification;
            string taskName = calendarEntryTask.Name;

            // Fire-and-forget: the method returns without waiting for the send, and any exception
            // from it is only logged.
            Task.Run(async () =>
            {
                var calendarEntrySender = new CalendarEntrySender();

                try
                {
                    await calendarEntrySender.SendCalendarEntryStart(taskId, taskTimeClassification, taskName, flow.GrossWeightStartTime);
                }
                catch (Exception ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                }
            });
        }

        /// <summary>
        /// Sends an import covering GrossWeightStartTime up to now. Unlike the start message, it
        /// goes out even when the task is not found, with the default time classification and a
        /// null task result.
        /// </summary>
        public void OnWeightFlowCompleted(WorkflowArgs workflowArgs)
        {
            var flow = (BulkDeliveryWeightFlow)workflowArgs.Workflow;

            var calendarEntryTask = _taskHelper.GetTaskFromName(BulkDeliveryGrossWeightTaskName);

            var calendarEntryTaskActivity = calendarEntryTask?.Activities?.FirstOrDefault();

            char timeClassification = calendarEntryTask?.TimeClassification ?? Helpers.TaskHelper.DefaultTimeClassification;

            var taskResult = calendarEntryTask == null ? null : new TMC.TaskResult
            {
                TaskId = calendarEntryTask.Id,
                JourneyId = flow.JourneyId,
                JourneyDropId = flow.JourneyDropId
            };

            if (taskResult != null)
            {
                // ActivityResults stays null when the task has no activities; otherwise the single
                // activity result carries the gross weight.
                taskResult.ActivityResults = calendarEntryTaskActivity == null ? null : new System.Collections.Generic.List<TMC.ActivityResult>
                {
                    new TMC.ActivityResult
                    {
                        // Decimal.Parse uses the current thread culture and runs synchronously,
                        // outside the try block of the background send.
                        ActivityId = calendarEntryTaskActivity.Id,
                        Number = Decimal.Parse(flow.Data.VehicleGrossWeight)
                    }
                };
            }

            Task.Run(async () =>
            {
                var calendarEntrySender = new CalendarEntrySender();

                try
                {
                    await calendarEntrySender.SendCalendarEntryImport(flow.GrossWeightStartTime, DateTime.UtcNow, timeClassification, BulkDeliveryGrossWeightTaskName, taskResult);
                }
                catch (Exception ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                }
            });
        }

        /// <summary>
        /// Appends the steps of a new BulkDeliveryWeightFlowBuilder to the final-weight step group.
        /// It returns true even when no such group exists, so a missing group does not stop the
        /// trigger chain.
        /// </summary>
        public async Task<bool> TriggerCreateFinalWeightFlowAsync(EventTriggerArgs eventTriggerArgs)
        {
            var stepGroup = (StepGroupStep)eventTriggerArgs.Workflow.Steps.FirstOrDefault(x =>
                    x.Id == FinalWeightStepId && x is StepGroupStep);

            if (stepGroup == null)
            {
                return true;
            }

            var flowBuilder = new BulkDeliveryWeightFlowBuilder();

            foreach (var step in flowBuilder.BuildFlow())
            {
                stepGroup.AddStep(step);
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Uses DischargePermissionStartTime, which TriggerSetDischargePermissionStartTimeAsync
        /// sets. It returns the sender's result when the task is found, and true otherwise.
        /// </summary>
        public async Task<bool> TriggerSendDischargePermissionStartAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;

            var calendarEntryTask = _taskHelper.GetTaskFromName(DischargePermissionTaskName);

            if (calendarEntryTask != null)
            {
                var calendarEntrySender = new CalendarEntrySender();
                return await calendarEntrySender.SendCalendarEntryStart(
                    calendarEntryTask.Id,
                    calendarEntryTask.TimeClassification,
                    calendarEntryTask.Name,
                    siteFlow.DischargePermissionStartTime);
            }

            return await Task.FromResult(true);
        }

        public async Task<bool> TriggerSendDischargePermissionImportAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;

            // Passing false means the activity is marked as failed whenever a discharge clause
            // code is present.
            return await SendDischargeCalendarEntryImport(siteFlow, DischargePermissionTaskName, false);
        }

        /// <summary>
        /// This trigger and the next two record the user's discharge-complete choice. The part bulk
        /// delivery triggers read it to decide whether to send anything.
        /// </summary>
        public async Task<bool> TriggerDischargeCompleteFullDeliverySelectedAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;
            siteFlow.SiteVisit.DeliveryStatus = Data.SmartFlow.DeliveryStatus.FullDelivery;

            return await Task.FromResult(true);
        }

        public async Task<bool> TriggerDischargeCompletePartDeliverySelectedAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;
            siteFlow.SiteVisit.DeliveryStatus = Data.SmartFlow.DeliveryStatus.PartDelivery;

            return await Task.FromResult(true);
        }

        public async Task<bool> TriggerDischargeCompleteNoDeliverySelectedAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;
            siteFlow.SiteVisit.DeliveryStatus = Data.SmartFlow.DeliveryStatus.NoDelivery;

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Sends only when the status is not NoDelivery. The start time is
        /// DischargePermissionStartTime, not a time of its own, and the result is always true
        /// because SendDischargePermissionStart ignores the sender's reply.
        /// </summary>
        public async Task<bool> TriggerCalendarEntryStartPartBulkDeliveryAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;
            if (siteFlow.SiteVisit.DeliveryStatus != Data.SmartFlow.DeliveryStatus.NoDelivery)
            {
                return await SendDischargePermissionStart(siteFlow, PartBulkDeliveryTaskName);
            }

            return await Task.FromResult(true);
        }

        public async Task<bool> TriggerCalendarEntryImportPartBulkDeliveryAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;
            if (siteFlow.SiteVisit.DeliveryStatus != Data.SmartFlow.DeliveryStatus.NoDelivery)
            {
                // Passing true means that, unlike the discharge permission import, a clause code
                // attaches the clause but leaves the activity passed.
                return await SendDischargeCalendarEntryImport(siteFlow, PartBulkDeliveryTaskName, true);
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// ProcessStartSurvey stores SurveyStartTime before sending the start; the survey import
        /// later measures from that same value.
        /// </summary>
        public async Task<bool> TriggerProcessStartSurveyAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;

            return await ProcessStartSurvey(siteFlow);
        }

        public async Task<bool> TriggerSendCalendarEntryImportSurveyAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;

            return await SendCalendarEntryImportForSurvey(siteFlow);
        }

        /// <summary>
        /// Checks run in order: empty, unparsable, negative, below minimum, above maximum. Each
        /// failure shows an alert and returns false. For example, with MinimumWeightAvailable set
        /// and MinimumWeight 1000, an entry of "900" parses and passes the negative check, then
        /// fails the minimum check.
        /// </summary>
        public async Task<bool> TriggerValidateGrossWeightAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliveryWeightFlow)eventTriggerArgs.Workflow;

            if (string.IsNullOrEmpty(siteFlow.Data.VehicleGrossWeight))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidGrossWeight);
                return false;
            }

            // Parsing uses NumberStyles.Any with the app's current locale, so group separators and
            // currency symbols are accepted. A comma-decimal locale reads "1,5" as 1.5.
            var success = double.TryParse(siteFlow.Data.VehicleGrossWeight,
                                          System.Globalization.NumberStyles.Any,
                                          _localisation.CurrentLocale,
                                          out var grossWgt);

            if (!success)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidGrossWeight);
                return false;
            }

            if (grossWgt < 0)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.GrossWeightCanNotContainNegativeValue);
                return false;
            }

            // The minimum and maximum limits apply only when their matching Available flag is set;
            // otherwise any non-negative value passes.
            if (siteFlow.Data.MinimumWeightAvailable && grossWgt < siteFlow.Data.MinimumWeight)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidGrossWeight);
                return false;
            }

            if (siteFlow.Data.MaximumWeightAvailable && grossWgt > siteFlow.Data.MaximumWeight)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidGrossWeight);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Sends POD/POC for every site visit not flagged as first or last. It then completes the
        /// journey with the last site visit, so SiteVisits must not be empty because Last throws on
        /// an empty sequence. The method itself is synchronous and returns an already completed
        /// task.
        /// </summary>
        public Task<bool> TriggerBulkDeliveryCompleteJourneyAsync()
        {
            var journey = JourneyFlowData.Journey;
            var podPocSender = new PodPocSender();

            var siteVisits = journey.SiteVisits.Where(siteVisit => !siteVisit.IsFirstOrLastSiteVisit);

            foreach (var siteVisit in siteVisits)
            {
                podPocSender.SendPodPoc(journey, siteVisit);
            }

            var completeJourneySender = new CompleteJourneySender();
            var siteVisitAtFinalDestination = journey.SiteVisits.Last();

            // DateTime.MinValue marks a departure time that was never recorded; it is filled with
            // now so the completion message carries a real time.
            if (siteVisitAtFinalDestination.Atd == DateTime.MinValue)
            {
                siteVisitAtFinalDestination.Atd = DateTime.UtcNow;
            }

            completeJourneySender.SendCompleteJourney(journey, siteVisitAtFinalDestination);
            StopTrackingIfRequired();

            return Task.FromResult(true);
        }


        /// <summary>
        /// Must run before the discharge permission and part bulk delivery start and import
        /// triggers, which all use this time as their start.
        /// </summary>
        public async Task<bool> TriggerSetDischargePermissionStartTimeAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;

            siteFlow.DischargePermissionStartTime = DateTime.UtcNow;

            return await Task.FromResult(true);
        }

        /// <summary>
        /// BuildTaskResult returns null when the task is not found; in that case nothing is sent
        /// and the result is true. Otherwise the sender's result is returned, and the period runs
        /// from DischargePermissionStartTime to now.
        /// </summary>
        private async Task<bool> SendDischargeCalendarEntryImport(BulkDeliverySiteFlow siteFlow, string calendarEntryText, bool passed)
        {
            var calendarEntryTask = _taskHelper.GetTaskFromName(calendarEntryText);
            var timeClassification = calendarEntryTask?.TimeClassification ?? Helpers.TaskHelper.DefaultTimeClassification;

            var calendarEntryTaskActivity = _taskHelper.GetFirstActivityFromTask(calendarEntryTask);

            var taskResult = BuildTaskResult(siteFlow, calendarEntryTask);

            if (taskResult != null)
            {
                // Without a first activity, the task result is sent with only its signature and
                // journey fields, and ActivityResults is not set.
                if (calendarEntryTaskActivity != null)
                {
                    var activity = new TMC.ActivityResult
                    {
                        ActivityId = calendarEntryTaskActivity.Id,
                        Passed = true,
                    };

                    // DischargeClauseCodeResult is read without a null check, so it must exist
                    // once a task and its activity are found. Only a non-empty clause code changes
                    // Passed from true to the caller's value and attaches the clause.
                    if (!string.IsNullOrEmpty(siteFlow.DischargeClauseCodeResult.ClauseCode))
                    {
                        activity.Passed = passed;
                        activity.Clause = new TMC.Clause
                        {
                            Code = siteFlow.DischargeClauseCodeResult.ClauseCode,
                            SubCode = siteFlow.DischargeClauseCodeResult.SubClauseCode
                        };
                    }

                    taskResult.ActivityResults = new System.Collections.Generic.List<TMC.ActivityResult>
                    {
                        activity
                    };
                }

                var calendarEntrySender = new CalendarEntrySender();
                return await calendarEntrySender.SendCalendarEntryImport(siteFlow.DischargePermissionStartTime, DateTime.UtcNow, timeClassification,
                                                                         calendarEntryText, taskResult);
            }

            return true;
        }

        /// <summary>
        /// Copies the printed name, and a non-empty signature image as Base64, onto
        /// JourneyFlowData.CurrentSiteVisit, not siteFlow.SiteVisit. It then departs with false.
        /// The signatory is set even when the image is empty.
        /// </summary>
        public async Task<bool> TriggerBulkDeliverySiteDepartureAsync(EventTriggerArgs eventTriggerArgs)
        {
            var siteFlow = (BulkDeliverySiteFlow)eventTriggerArgs.Workflow;

            if (siteFlow.Data.CompleteDeliverySignatureResult != null)
            {
                var signatureResultContainer = siteFlow.Data.CompleteDeliverySignatureResult;
                JourneyFlowData.CurrentSiteVisit.Signatory = signatureResultContainer.PrintedName;

                if (signatureResultContainer.SignatureImage != null && signatureResultContainer.SignatureImage.Length > 0)
                {
                    JourneyFlowData.CurrentSiteVisit.Signature =
                        Convert.ToBase64String(signatureResultContainer.SignatureImage);
                }
            }

            return await PerformSiteDeparture(false);
        }

        /// <summary>
        /// Departs without copying any signature data, passing true where the signature-capturing
        /// variant passes false.
        /// </summary>
        public async Task<bool> TriggerBulkDeliverySiteDepartureSkipPodPocAsync() =>
            await PerformSiteDeparture(true);
        #region Send Calendar Entry Methods

        /// <summary>
        /// Unlike TriggerSendDischargePermissionStartAsync, this helper awaits the send but drops
        /// its result and always returns true.
        /// </summary>
        private async Task<bool> SendDischargePermissionStart(BulkDeliverySiteFlow siteFlow, string calendarEntryText)
        {
            var calendarEntryTask = _taskHelper.GetTaskFromName(calendarEntryText);
            if (calendarEntryTask != null)
            {
                var calendarEntrySender = new CalendarEntrySender();
                await calendarEntrySender.SendCalendarEntryStart(
                    calendarEntryTask.Id,
                    calendarEntryTask.TimeClassification,
                    calendarEntryTask.Name,
                    siteFlow.DischargePermissionStartTime);
            }

            return true;
        }

        private async Task<bool> ProcessStartSurvey(BulkDeliverySiteFlow siteFlow)
        {
            // Set before sending, so SendCalendarEntryImportForSurvey has a start time even when
            // no Survey task exists and no start is sent.
            siteFlow.SurveyStartTime = DateTime.UtcNow;

            await SendCalendarEntryStart(SurveyTaskName, siteFlow.SurveyStartTime);
            return true;
        }

        /// <summary>
        /// Silently does nothing when the task name is not found.
        /// </summary>
        private async Task SendCalendarEntryStart(string taskName, DateTime dateTimeUtc)
        {
            var calendarEntryTask = _taskHelper.GetTaskFromName(taskName);
            if (calendarEntryTask != null)
            {
                var calendarEntrySender = new CalendarEntrySender();
                await calendarEntrySender.SendCalendarEntryStart(
                    calendarEntryTask.Id,
                    calendarEntryTask.TimeClassification,
                    calendarEntryTask.Name,
                    dateTimeUtc);
            }
        }

        /// <summary>
        /// Sends the survey import even when the task is missing, with a null task result. The
        /// journey id comes from App.TmcUserSession instead of the base class's JourneyFlowData.
        /// The sender's result is ignored.
        /// </summary>
        private async Task<bool> SendCalendarEntryImportForSurvey(BulkDeliverySiteFlow siteFlow)
        {
            var calendarEntryTask = _taskHelper.GetTaskFromName(SurveyTaskName);

            char timeClassification = calendarEntryTask?.TimeClassification ?? Helpers.TaskHelper.DefaultTimeClassification;

            // Takes the task's first activity when the list is non-empty, which matches
            // FirstOrDefault in the gross-weight import.
            var calendarEntryTaskActivity = calendarEntryTask?.Activities?.Count > 0 ? calendarEntryTask.Activities[0] : null;

            var taskResult = calendarEntryTask == null ? null : new TMC.TaskResult
            {
                TaskId = calendarEntryTask.Id,
                JourneyId = App.TmcUserSession.JourneyFlowData.Journey.JourneyId,
                JourneyDropId = siteFlow.SiteVisit.JourneyDropId
            };
            if (taskResult != null)
            {
                // The activity result carries the survey feedback text; SurveyResultContainer must
                // be non-null whenever the task has an activity.
                taskResult.ActivityResults = calendarEntryTaskActivity == null ? null : new System.Collections.Generic.List<TMC.ActivityResult>
                {
                    new TMC.ActivityResult
                    {
                        ActivityId = calendarEntryTaskActivity.Id,
                        Text = siteFlow.SurveyResultContainer.FeedBack
                    }
                };
            }

            var calendarEntrySender = new CalendarEntrySender();

            await calendarEntrySender.SendCalendarEntryImport(siteFlow.SurveyStartTime, DateTime.UtcNow, timeClassification,
                                                              SurveyTaskName, taskResult);
            return true;
        }

        /// <summary>
        /// Returns null when no task definition is given. Otherwise it adds the discharge signatory
        /// and signature, converted by SignatureConverter, so DischargeSignatureResult must be
        /// non-null here.
        /// </summary>
        private TMC.TaskResult BuildTaskResult(BulkDeliverySiteFlow siteFlow, SmartFlowData.Tmc.TaskDefinition taskDefinition)
        {
            var signatureConverter = new Helpers.SignatureConverter();
            TMC.TaskResult taskResult = null;

            if (taskDefinition != null)
            {
                taskResult = new TMC.TaskResult
                {
                    TaskId = taskDefinition.Id,
                    JourneyId = App.TmcUserSession.JourneyFlowData.Journey.JourneyId,
                    JourneyDropId = siteFlow.SiteVisit.JourneyDropId,
                    Signatory = siteFlow.Data.DischargeSignatureResult.PrintedName,
                    Signature = signatureConverter.ConvertToTMCSignature(siteFlow.Data.DischargeSignatureResult.Signature)
                };
            }

            return taskResult;
        }

        #endregion
    }
}
