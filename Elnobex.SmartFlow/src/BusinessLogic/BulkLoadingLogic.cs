/*
 * Runs the bulk-loading workflow's triggers and evaluations. Each trigger casts the workflow to
 * BulkLoadingFlow and works on its BulkLoadFlowData. The triggers record UTC start and end times,
 * check the silo, tare and gross values the user entered (showing alerts when a check fails), and
 * send calendar entries for the named task. A start trigger records a start time and sends a start
 * entry. The matching validation later records the end time and sends an import entry with the
 * entered number and tally text, so the start must run first. During the flow, journey drop ids
 * come from the journey's second site visit. CompleteJourney then stamps the site visits, sends
 * proof and completion messages and stops tracking.
 */
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Senders;
using Elnobex.SmartFlow.Workflows;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class BulkLoadingLogic : BaseLogic
    {
        /// <summary>
        /// Compared against the vehicle profile weight after it is divided by 1000, so this is a
        /// margin of a quarter on that scale on either side.
        /// </summary>
        private const double TareWeightTolerance = 0.25;
        /// <summary>
        /// These task names are looked up by name through the task helper. If a name matches no
        /// task, the start entry is skipped and the import entry goes out without a task result.
        /// </summary>
        private const string SiloEntryTaskName = "Silo Entry";
        private const string VehicleTareWeightTaskName = "Vehicle Tare Weight";
        private const string GrossWeightTaskName = "Gross Weight (L)";

        private readonly ITaskHelper _taskHelper;
        private readonly ILocalisation _localisation;

        /// <summary>
        /// Both helpers are resolved from the service locator at construction, so they must be
        /// registered before this logic is created.
        /// </summary>
        public BulkLoadingLogic(BaseLogicParameters parameters) : base(parameters)
        {
            _taskHelper = ServiceLocator.Resolve<ITaskHelper>();
            _localisation = ServiceLocator.Resolve<ILocalisation>();
        }

        /// <summary>
        /// Index 1 is the journey's second site visit; a journey with fewer than two visits throws
        /// here. The awaited completed task makes the trigger return true at once.
        /// </summary>
        public async Task<bool> TriggerSetFirstSiteVisitAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

            workflow.CurrentSiteVisit = workflow.CurrentJourney.SiteVisits[1];

            return await Task.FromResult(true);
        }

        /// <summary>
        /// The start time is kept in the flow data because the silo validation later sends it again
        /// as the start of the import entry.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryStartForSiloEntryAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

            workflow.BulkLoadFlowData.SiloStartDate = DateTime.UtcNow;

            return await SendCalendarEntryStart(SiloEntryTaskName, workflow.BulkLoadFlowData.SiloStartDate);
        }
        
        /// <summary>
        /// Returns false when the silo number is rejected, which lets the workflow hold the user on
        /// the page.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryImportForSiloEntryAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

            return await SendCalendarEntryImportForSiloEntry(workflow, workflow.CurrentJourney.SiteVisits[1].JourneyDropId);
        }

        /// <summary>
        /// This start time is reused by TareWeightPageSendResult, whether that runs after a normal
        /// validation or after the PIN override.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryStartForTareWeightAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

            workflow.BulkLoadFlowData.VehicleTareWeightStartDate = DateTime.UtcNow;

            return await SendCalendarEntryStart(VehicleTareWeightTaskName, workflow.BulkLoadFlowData.VehicleTareWeightStartDate);
        }
        
	    /// <summary>
	    /// Goes through the tare checks in TareWeightPageValidation; true only when the weight is
	    /// within tolerance and its result has been sent.
	    /// </summary>
	    public async Task<bool> TriggerTareWeightPageValidationAsync(EventTriggerArgs eventTriggerArgs)
	    {
		    var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

		    return await TareWeightPageValidation(workflow);
	    }

        public async Task<bool> TriggerSendCalendarEntryStartForGrossWeightAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

            workflow.BulkLoadFlowData.VehicleGrossWeightStartDate = DateTime.UtcNow;

            return await SendCalendarEntryStart(GrossWeightTaskName, workflow.BulkLoadFlowData.VehicleGrossWeightStartDate);
        }

        /// <summary>
        /// Records the override start time. TriggerTareWeightPINPageValidationAsync reads it later,
        /// so this must run before that trigger.
        /// </summary>
        public async Task<bool> TriggerSendCalendarEntryStartForTareWeightPINAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow)eventTriggerArgs.Workflow;

            workflow.BulkLoadFlowData.VehicleTareWeightPINOverrideStartDate = DateTime.UtcNow;

            return await SendCalendarEntryStart("Tare Weight Override", workflow.BulkLoadFlowData.VehicleTareWeightPINOverrideStartDate);
        }

        /// <summary>
        /// Runs after a manual override. It sends the override entry with no number or text, then
        /// sends the tare result without the tolerance check.
        /// </summary>
        public async Task<bool> TriggerTareWeightPINPageValidationAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;
            var currentJourney = workflow.CurrentJourney;
            var bulkLoadFlowData = workflow.BulkLoadFlowData;

            // The end time is recorded before the send so the import entry covers the span from
            // the override start to now.
            bulkLoadFlowData.VehicleTareWeightPINOverrideEndDate = DateTime.UtcNow;
            
            await SendCalendarEntryImport(
                currentJourney.SiteVisits[1].JourneyDropId,
                "Tare Weight Override",
                bulkLoadFlowData.VehicleTareWeightPINOverrideStartDate,
                bulkLoadFlowData.VehicleTareWeightPINOverrideEndDate,
                null,
                null);

            // TareWeightPageSendResult always returns true, so this trigger lets the flow continue
            // even if the weight does not parse as a decimal.
            return await TareWeightPageSendResult(workflow);
        }
        
        public async Task<bool> TriggerGrossWeightPageValidationAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;

            return await GrossWeightPageValidation(workflow);
        }

        /// <summary>
        /// A signature argument set is built only when a non-empty signature image was captured.
        /// Without one, CompleteJourney gets null and sends no signature and no repeated calendar
        /// entries.
        /// </summary>
        public async Task<bool> TriggerAggregatesBulkLoadingCompleteJourneyAsync(EventTriggerArgs eventTriggerArgs)
        {
            var workflow = (BulkLoadingFlow) eventTriggerArgs.Workflow;
            var bulkLoadFlowData = workflow.BulkLoadFlowData;

            Dictionary<string, object> arguments = null;

            if (bulkLoadFlowData.CompleteLoadSignatureResult != null &&
                bulkLoadFlowData.CompleteLoadSignatureResult.SignatureImage != null &&
                bulkLoadFlowData.CompleteLoadSignatureResult.SignatureImage.Length > 0)
            {
                arguments = new Dictionary<string, object>();

                // A blank printed name leaves out the signatory key, so CompleteJourney leaves
                // Signatory unchanged on each site visit.
                if (!string.IsNullOrWhiteSpace(bulkLoadFlowData.CompleteLoadSignatureResult.PrintedName))
                    arguments.Add("signatory", bulkLoadFlowData.CompleteLoadSignatureResult.PrintedName);

                arguments.Add("signature", bulkLoadFlowData.CompleteLoadSignatureResult.SignatureImage);
                
                // decimal.Parse throws on text that does not parse. The silo check earlier rejects
                // blank, unparsable or negative values.
                arguments.Add("siloNumber", decimal.Parse(bulkLoadFlowData.SiloNumber));
                // The weights were checked with double.TryParse and are parsed here as decimal.
                // The values are stored as decimals because CompleteJourney unboxes them with
                // decimal casts.
                arguments.Add("vehicleTareWeight", decimal.Parse(bulkLoadFlowData.VehicleTareWeight));
                arguments.Add("vehicleTareWeightTallyNumber", bulkLoadFlowData.VehicleTareWeightTallyNumber);
                arguments.Add("vehicleGrossWeight", decimal.Parse(bulkLoadFlowData.VehicleGrossWeight));
                arguments.Add("vehicleGrossWeightTallyNumber", bulkLoadFlowData.VehicleGrossWeightTallyNumber);
            }

            return await CompleteJourney(arguments);
        }

        #region evaluations
        /// <summary>
        /// Returns the stored supervisor check flag for the workflow to branch on.
        /// </summary>
        public bool EvaluationSupervisorPreviousGoodsResult(WorkflowArgs workflowArgs)
        {
            var workflow = (BulkLoadingFlow) workflowArgs.Workflow;

            return workflow.BulkLoadFlowData.PreviousProductSupervisorCheckPassed;
        }
        
        /// <summary>
        /// Passes false to the journey's note check and returns its answer, which chooses whether
        /// the site notes branch is taken.
        /// </summary>
        public bool EvaluationCheckShowSiteNotes(WorkflowArgs workflowArgs)
        {
            var workflow = (BulkLoadingFlow) workflowArgs.Workflow;

            return workflow.CurrentJourney.CheckIfSiteVisitsHaveNotes(false);
        }
        #endregion

        /// <summary>
        /// Checks the entered silo number and, when it passes, sends the silo import entry with the
        /// parsed value as its number and no text.
        /// </summary>
        private async Task<bool> SendCalendarEntryImportForSiloEntry(BulkLoadingFlow workflow, int journeyDropId)
        {
            var bulkLoadFlowData = workflow.BulkLoadFlowData;

            // Blank or non-numeric text is rejected before the negative check.
            if (string.IsNullOrWhiteSpace(bulkLoadFlowData.SiloNumber) || !decimal.TryParse(bulkLoadFlowData.SiloNumber, out var result))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidSiloNumber);

                return false;
            }

            // Zero is accepted; only values below zero are rejected. For example, "3" passes and
            // "-1" shows the negative-value alert.
            if (result < (decimal) 0)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.SiloNumberCanNotContainNegativeValue);

                return false;
            }

            bulkLoadFlowData.SiloEndDate = DateTime.UtcNow;

            await SendCalendarEntryImport(
                journeyDropId,
                SiloEntryTaskName,
                bulkLoadFlowData.SiloStartDate,
                bulkLoadFlowData.SiloEndDate,
                result,
                null);

            // Returns true even if the send failed, because SendCalendarEntryImport logs and
            // swallows its errors.
            return true;
        }

        /// <summary>
        /// The checks run in order: tare present, tally present, tally a whole non-negative number,
        /// tare parses, tare not negative, then tare against the profile weight. The first failure
        /// shows its alert and returns false.
        /// </summary>
        private async Task<bool> TareWeightPageValidation(BulkLoadingFlow workflow)
        {
            var bulkLoadFlowData = workflow.BulkLoadFlowData;
            var currentJourney = workflow.CurrentJourney;

            if (string.IsNullOrEmpty(bulkLoadFlowData.VehicleTareWeight))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidTareWeight);

                return false;
            }
            
            if (string.IsNullOrEmpty(bulkLoadFlowData.VehicleTareWeightTallyNumber))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidTallyNumber);

                return false;
            }

            if (IsNegativeOrInvalid(bulkLoadFlowData.VehicleTareWeightTallyNumber))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.TallyNumberCanNotContainNegativeOrInvalidValue);

                return false;
            }

            if (!double.TryParse(bulkLoadFlowData.VehicleTareWeight, out var vehicleTareWeight))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidTareWeightEntered);

                return false;
            }

            if (vehicleTareWeight < 0)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.TareWeightCanNotContainNegativeValue);

                return false;
            }

            // Adds up WeightInKg over all vehicle resources, skipping profiles without a value,
            // then divides by 1000. For example, 8000 kg and 4500 kg give 12.5, so tares from
            // 12.25 to 12.75 pass.
            var profileWeight = (double) 0;

            foreach (var resource in currentJourney.VehicleResources)
            {
                if (resource.Profile.WeightInKg.HasValue)
                    profileWeight = profileWeight + resource.Profile.WeightInKg.Value;
            }

            profileWeight = profileWeight / 1000;
                
            // Both bounds are inclusive. With profile weight 12.5, a tare of 12.75 passes and 12.8
            // goes to the override prompt. When no profile has a weight, only tares from 0 to 0.25
            // pass.
            if (vehicleTareWeight >= profileWeight - TareWeightTolerance && vehicleTareWeight <= profileWeight + TareWeightTolerance)
            {
                await TareWeightPageSendResult(workflow);

                return true;
            }

            // Returns false whether or not the user picks the manual override. Picking it
            // completes the current step with the PINValidation outcome instead of letting this
            // trigger continue.
            if (await AlertService.DisplayAlert(string.Empty, Strings.TareWeightNotWithinTolerance, Strings.ManualOverride, Strings.Cancel))
                await workflow.CurrentStep.CompleteStep("PINValidation", true);

            return false;
        }

        /// <summary>
        /// Sends the tare import with the entered weight and tally number. If the weight does not
        /// parse as a decimal, it records no end time, sends nothing and still returns true.
        /// </summary>
        private async Task<bool> TareWeightPageSendResult(BulkLoadingFlow workflow)
        {
            var bulkLoadFlowData = workflow.BulkLoadFlowData;
            var currentJourney = workflow.CurrentJourney;

            if (decimal.TryParse(bulkLoadFlowData.VehicleTareWeight, out var number))
            {
                bulkLoadFlowData.VehicleTareWeightEndDate = DateTime.UtcNow;

                await SendCalendarEntryImport(
                    currentJourney.SiteVisits[1].JourneyDropId,
                    VehicleTareWeightTaskName,
                    bulkLoadFlowData.VehicleTareWeightStartDate,
                    bulkLoadFlowData.VehicleTareWeightEndDate,
                    number,
                    bulkLoadFlowData.VehicleTareWeightTallyNumber);
            }

            return true;
        }
        
        /// <summary>
        /// Gross weight checks run in order: presence, tally, parse, sign, max laden weight, gross
        /// at least tare, net within payload, then a confirmation for light loads. The first
        /// failure returns false.
        /// </summary>
        private async Task<bool> GrossWeightPageValidation(BulkLoadingFlow workflow)
        {
            var bulkLoadFlowData = workflow.BulkLoadFlowData;
            var currentJourney = workflow.CurrentJourney;

            if (string.IsNullOrEmpty(bulkLoadFlowData.VehicleGrossWeight))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidGrossWeight);

                return false;
            }

            if (string.IsNullOrEmpty(bulkLoadFlowData.VehicleGrossWeightTallyNumber))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidTallyNumber);

                return false;
            }

            if (IsNegativeOrInvalid(bulkLoadFlowData.VehicleGrossWeightTallyNumber))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.TallyNumberCanNotContainNegativeOrInvalidValue);

                return false;
            }

            if (!double.TryParse(bulkLoadFlowData.VehicleGrossWeight, out var vehicleGrossWeight))
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.InvalidGrossWeightEntered);

                return false;
            }

            if (vehicleGrossWeight < 0)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.GrossWeightCanNotContainNegativeValue);

                return false;
            }

            // A total of zero, meaning no profile has a max laden weight, skips this limit
            // entirely.
            var maxLadenWeight = GetMaxLadenWeightInTonnes(currentJourney.VehicleResources);

            if (maxLadenWeight > 0 && vehicleGrossWeight > maxLadenWeight)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.GrossWeightGreaterThanMaxLadenWeight);

                return false;
            }

            // This relies on the tare weight having passed the tare page, because double.Parse
            // throws on empty or non-numeric text. A tare of zero skips the comparison.
            var vehicleTareWeight = double.Parse(bulkLoadFlowData.VehicleTareWeight);
            
            if (vehicleTareWeight > 0 && vehicleGrossWeight < vehicleTareWeight)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.GrossWeightLessThanTareWeight);

                return false;
            }

            // Net is gross minus tare. For example, gross 40 and tare 12.5 give 27.5, which passes
            // a payload of 29 but fails a payload of 25. A payload of zero skips the check.
            var payloadWeight = GetVehiclePayloadWeightInTonnes(currentJourney.VehicleResources);
            var vehicleNetWeight = vehicleGrossWeight - vehicleTareWeight;

            if (payloadWeight > 0 && vehicleNetWeight > payloadWeight)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.NetWeightGreaterThanPayloadWeight);

                return false;
            }

            // A gross weight under 35 is not rejected outright. The user can confirm it to
            // continue, while Cancel returns false.
            if (vehicleGrossWeight < 35)
            {
                if (!await AlertService.DisplayAlert(string.Empty, Strings.GrossWeightLessThanAllowed, Strings.Confirm, Strings.Cancel))
                    return false;
            }
            
            // The double gross weight is cast to decimal for the import, and the entered tally
            // number goes along as the text.
            bulkLoadFlowData.VehicleGrossWeightEndDate = DateTime.UtcNow;

            await SendCalendarEntryImport(
                currentJourney.SiteVisits[1].JourneyDropId,
                GrossWeightTaskName,
                bulkLoadFlowData.VehicleGrossWeightStartDate,
                bulkLoadFlowData.VehicleGrossWeightEndDate,
                (decimal) vehicleGrossWeight,
                bulkLoadFlowData.VehicleGrossWeightTallyNumber);

            return true;
        }

        /// <summary>
        /// Adds up MaxLadenWeightInKg over the resources, skipping missing values, and divides by
        /// 1000. For example, 26000 and 18000 give 44. With no values the result is 0.
        /// </summary>
        private double GetMaxLadenWeightInTonnes(List<Resource> vehicleResources)
        {
            var maxLadenWeight = (double) 0;

            foreach (var resource in vehicleResources)
            {
                if (resource.Profile.MaxLadenWeightInKg != null)
                    maxLadenWeight += resource.Profile.MaxLadenWeightInKg.Value;
            }

            maxLadenWeight = maxLadenWeight / 1000;

            return maxLadenWeight;
        }

        /// <summary>
        /// Adds up only payloads whose unit equals "Tonnes", ignoring case, and does not divide by
        /// 1000. For example, 20 Tonnes plus 9000 in another unit gives 20.
        /// </summary>
        private double GetVehiclePayloadWeightInTonnes(List<Resource> vehicleResources)
        {
            var payloadValue = (double) 0;

            foreach (var resource in vehicleResources)
            {
                if (resource.Profile.PayloadValue != null && !string.IsNullOrEmpty(resource.Profile.PayloadUom) && resource.Profile.PayloadUom.Equals("Tonnes", StringComparison.CurrentCultureIgnoreCase))
                    payloadValue += resource.Profile.PayloadValue.Value;
            }

            return payloadValue;
        }
        
        /// <summary>
        /// Works on the session's journey rather than the workflow. If arguments is not null, it
        /// must hold decimal values under siloNumber, vehicleTareWeight and vehicleGrossWeight, and
        /// a byte array under signature if that key is present, or the casts and conversion throw.
        /// </summary>
        public async Task<bool> CompleteJourney(IDictionary<string, object> arguments)
        {
            var journeyFlowData = App.TmcUserSession.JourneyFlowData;
            var podPocSender = new PodPocSender();
            var systemEventSender = new SystemEventSender();
            var actualCallSequence = 1;
            var skippedFirstSiteVisit = false;

            foreach (var siteVisit in journeyFlowData.Journey.SiteVisits)
            {
                // Every site visit, first and last included, gets a call sequence starting at 1 in
                // list order, and arrival and departure times of now.
                siteVisit.ActualCallSequence = actualCallSequence++;
                siteVisit.Ata = DateTime.UtcNow;
                siteVisit.Atd = DateTime.UtcNow;

                Logger.LogMessage(LogLevel.Debug, $"SiteVisit.Ata set: journeyId={journeyFlowData.Journey.JourneyId}, journeyDropId={siteVisit.JourneyDropId}, ata={siteVisit.Ata}");
                Logger.LogMessage(LogLevel.Debug, $"SiteVisit.Atd set: journeyId={journeyFlowData.Journey.JourneyId}, journeyDropId={siteVisit.JourneyDropId}, atd={siteVisit.Atd}");

                if (arguments != null && arguments.ContainsKey("signatory"))
                    siteVisit.Signatory = arguments["signatory"] as string;
                if (arguments != null && arguments.ContainsKey("signature"))
                    siteVisit.Signature = Convert.ToBase64String(arguments["signature"] as byte[]);

                // Visits flagged as first or last get only the stamps above. Every other visit
                // gets a proof message at the end of this block.
                if (!siteVisit.IsFirstOrLastSiteVisit)
                {
                    // The first such visit gets no system events or repeated calendar entries.
                    // Later visits get both, and the same signature applies to all of them.
                    if (!skippedFirstSiteVisit)
                    {
                        skippedFirstSiteVisit = true;
                    }
                    else
                    {
                        // The site id comes from the session's current site visit, not from the
                        // loop's visit. Only the drop id changes per visit.
                        systemEventSender.SendSystemEvents(new[] {"MAAS", "MDCO"},
                            journeyFlowData.Journey.JourneyId.ToString(),
                            journeyFlowData.CurrentSiteVisit.Site.Id, siteVisit.JourneyDropId.ToString());

                        if (arguments != null)
                        {
                            // For each repeated task, a start entry and then an import entry go
                            // out back to back, so the recorded span is only the time between
                            // those two sends.
                            var startDate = DateTime.UtcNow;
                            
                            await SendCalendarEntryStart(SiloEntryTaskName, startDate);
                            await SendCalendarEntryImport(siteVisit.JourneyDropId, SiloEntryTaskName, startDate, DateTime.UtcNow, (decimal) arguments["siloNumber"], null);

                            startDate = DateTime.UtcNow;
                            
                            await SendCalendarEntryStart(VehicleTareWeightTaskName, startDate);
                            await SendCalendarEntryImport(siteVisit.JourneyDropId, VehicleTareWeightTaskName, startDate, DateTime.UtcNow, (decimal) arguments["vehicleTareWeight"], arguments["vehicleTareWeightTallyNumber"] as string);
                            
                            startDate = DateTime.UtcNow;
                            
                            await SendCalendarEntryStart(GrossWeightTaskName, startDate);
                            await SendCalendarEntryImport(siteVisit.JourneyDropId, GrossWeightTaskName, startDate, DateTime.UtcNow, (decimal) arguments["vehicleGrossWeight"], arguments["vehicleGrossWeightTallyNumber"] as string);
                        }
                    }

                    podPocSender.SendPodPoc(journeyFlowData.Journey, siteVisit);
                }
            }

            // SiteVisits.Last throws on an empty list, so the journey needs at least one site
            // visit to be completed.
            var lastSiteVisit = journeyFlowData.Journey.SiteVisits.Last();

            new CompleteJourneySender().SendCompleteJourney(journeyFlowData.Journey, lastSiteVisit);

            StopTrackingIfRequired();

            return true;
        }

		/// <summary>
		/// True when the text contains the current locale's negative sign or decimal separator,
		/// fails to parse, or parses below zero. With a comma as group separator, "1,234" passes,
		/// while "12.5" and "-3" fail. The text must not be null.
		/// </summary>
		private bool IsNegativeOrInvalid(string number)
		{
			var decimalSeparator = _localisation.CurrentLocale.NumberFormat.NumberDecimalSeparator;
			var negativeSign = _localisation.CurrentLocale.NumberFormat.NegativeSign;

			return number.Contains(negativeSign) ||
			       number.Contains(decimalSeparator) ||
			       !double.TryParse(number, NumberStyles.Float | NumberStyles.AllowThousands, _localisation.CurrentLocale, out var value) ||
			       value < 0;
		}

        /// <summary>
        /// When no task matches the name, nothing is sent. Any error is logged and swallowed, and
        /// the method returns true either way, so callers that return its result always report
        /// success.
        /// </summary>
        private async Task<bool> SendCalendarEntryStart(string taskName, DateTime startDateTimeUtc)
        {
	        try
	        {
		        var task = _taskHelper.GetTaskFromName(taskName);
		        if (task != null)
		        {
			        var sender = new CalendarEntrySender();

			        await sender.SendCalendarEntryStart(task.Id, task.TimeClassification, task.Name, startDateTimeUtc);
		        }
	        }
	        catch (Exception ex)
	        {
		        Logger.LogException(LogLevel.Error, ex);
	        }

            return true;
        }
        
        /// <summary>
        /// A missing task still sends the import, using the default time classification and a null
        /// task result. Only the first activity of the task gets the number and text.
        /// </summary>
        private async Task<bool> SendCalendarEntryImport(int? journeyDropId, string taskName, DateTime startDateTimeUtc, DateTime endDateTimeUtc, decimal? number, string text)
        {
            try
            {
                var task = _taskHelper.GetTaskFromName(taskName);
                var activity = task?.Activities?.FirstOrDefault();

                var timeClassification = task?.TimeClassification ?? TaskHelper.DefaultTimeClassification;

                TaskResult taskResult = null;

                if (task != null)
                    taskResult = new TaskResult
                    {
                        TaskId = task.Id,
                        JourneyId = App.TmcUserSession.JourneyFlowData.Journey.JourneyId,
                        JourneyDropId = journeyDropId,
                        ActivityResults = new List<ActivityResult>
                        {
                            new ActivityResult
                            {
                                ActivityId = activity.Id,
                                Number = number,
                                Text = text
                            }
                        }
                    };

                // Errors from the lookup, from building the result or from the send are logged
                // here and not rethrown. The method returns true regardless.
                await new CalendarEntrySender().SendCalendarEntryImport(startDateTimeUtc, endDateTimeUtc, timeClassification, taskName, taskResult);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.Error, ex);
            }

            return true;
        }
    }
}
