/*
 * Runs the consignment part of a journey workflow: trigger handlers, step setup and evaluation
 * checks that read and change one shared JourneyFlowData. Flow-starting handlers point every
 * step's data source at that shared object. Image triggers copy captured paths onto consignments.
 * Detail triggers adjust quantities on CurrentDetail through a staging view model that an enter
 * trigger creates and a confirm trigger consumes and clears, so the enter trigger must run first.
 * Clause triggers open a child clause workflow and later turn ClauseCodeResult into a clause
 * record. Completion triggers derive each consignment's status and then clear the current
 * selection and signature state.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using static Elnobex.Mobile.CommonPages.ViewModels.ImageCaptureViewModel;
using static Elnobex.Mobile.CommonPages.ViewModels.SignaturePageViewModel;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Workflows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.BusinessLogic
{
    /// <summary>
    /// Apart from the static AutoCompleteConsignments, its members work on the JourneyFlowData held
    /// by this instance, so several instances built from the same session share that state.
    /// </summary>
    public class ConsignmentLogic : BaseLogic
    {
        #region Constants & Fields

        /// <summary>
        /// Workflow name passed to StartClauseFlow by the overage trigger; ClauseFlow below serves
        /// both consignment rejection and detail problem clauses.
        /// </summary>
        private const string OverageFlow = "OverageFlow";
        private const string ClauseFlow = "ClauseFlow";

        /// <summary>
        /// Taken from the user session when the instance is built; if the session later points at a
        /// different object, this instance keeps the old one unless the property is set again.
        /// </summary>
        public JourneyFlowData JourneyFlowData { get; set; }

        #endregion

        #region Constructor

        public ConsignmentLogic(BaseLogicParameters parameters)
			: base(parameters)
		{
            JourneyFlowData = App.TmcUserSession.JourneyFlowData;
        }

        #endregion

        #region Consignment Flow

        /// <summary>
        /// A data source on the workflow is taken as the consignment to work on, and the
        /// multi-selection is emptied so single and multi flows do not mix.
        /// </summary>
        public void OnConsignmentFlowStarting(WorkflowArgs workflowArgs)
        {
            IWorkflow workflow = workflowArgs.Workflow;

            if (workflow.DataSource != null)
            {
                // Direct cast, so a data source of any other type throws InvalidCastException
                // here.
                JourneyFlowData.CurrentConsignment = (Consignment)workflow.DataSource;
                JourneyFlowData.SelectedConsignments = new List<Consignment>();
            }

            foreach (Step step in workflow.Steps)
            {
                if (step.Id == "ConsignmentImages")
                    SetupConsignmentImagesStep(step);

                // Assigned to every step, the image step included; the image confirm triggers
                // return true without storing anything while the step's data source is still this
                // object rather than a list of paths.
                step.DataSource = JourneyFlowData;
            }
        }

        /// <summary>
        /// Unlike the single flow, CurrentConsignment and SelectedConsignments are left untouched,
        /// so the selection must already have been built by the multi-select triggers.
        /// </summary>
        public void OnMultiConsignmentFlowStarting(WorkflowArgs workflowArgs)
        {
            foreach (Step step in workflowArgs.Workflow.Steps)
            {
                if (step.Id == "ConsignmentImages")
                    SetupConsignmentImagesStep(step);

                step.DataSource = JourneyFlowData;
            }
        }

        /// <summary>
        /// Both limits are read per active host system, with 4 images and 80 percent quality passed
        /// as the fallback values.
        /// </summary>
        private void SetupConsignmentImagesStep(Step step)
        {
            string activeSystemId = HostSystemProvider.ActiveSystemId;
            step.Config = new ImageCaptureViewModelConfig
            {
                MaximumNumberOfImages = PreferencesWrapper.Get("Consignment.ImageCapture.MaximumNumberOfImages", 4, activeSystemId),
                ImageCompressionQuality = PreferencesWrapper.Get("Consignment.Proof.Image.QualityPercent", 80, activeSystemId)
            };
        }

        /// <summary>
        /// Returns false, after an alert, only when the list of paths is empty and skipping is not
        /// allowed; every other path returns true, including a missing or non-list data source.
        /// </summary>
        public async Task<bool> TriggerConfirmConsignmentImagesAsync(EventTriggerArgs eventTriggerArgs)
        {
            IWorkflow workflow = eventTriggerArgs.Workflow;

            if (workflow.CurrentStep.DataSource == null)
                return true; // Cover cases when flow started from start of journey

            if (!(workflow.CurrentStep.DataSource is List<string> imagePaths))
                return true; // Error no images or wrong data form

            Consignment currentConsignment = JourneyFlowData.CurrentConsignment;
            // Skipping is allowed only when ImageCapture has no value and the preference for the
            // consignment type does not disable it. Type "C" reads the collection key and any
            // other type the delivery key. Example: ImageCapture null with the preference false
            // allows skipping, while ImageCapture set to false blocks it because HasValue is true.
            bool imageCapturedIsSet = currentConsignment.ImageCapture.HasValue;
            bool skipCaptureImageDisabled = PreferencesWrapper.Get(currentConsignment.Type == "C" ? "Consignment.Collection.SkipCaptureImageDisabled" : "Consignment.Delivery.SkipCaptureImageDisabled", false, HostSystemProvider.GetActiveSystem()?.Id);
            bool skipCaptureImageEnabled = !imageCapturedIsSet && !skipCaptureImageDisabled;

            if (imagePaths.Count == 0)
            {
                if (skipCaptureImageEnabled)
                    return true;

                await AlertService.DisplayOKAlert(string.Empty, Strings.NoPhotosTaken);
                return false;
            }

            // The list reference itself is stored, so later changes to the step's list show up on
            // the consignment.
            currentConsignment.ImagePaths = imagePaths;
            return true;
        }

        /// <summary>
        /// Multi-consignment variant: there is no skip option, so an empty list always alerts and
        /// returns false.
        /// </summary>
        public async Task<bool> TriggerConfirmMultiConsignmentImagesAsync(EventTriggerArgs eventTriggerArgs)
        {
            IWorkflow workflow = eventTriggerArgs.Workflow;

            if (workflow.CurrentStep.DataSource == null)
                return true; // Cover cases when flow started from start of journey

            if (!(workflow.CurrentStep.DataSource is List<string> imagePaths))
                return true; // Error no images or wrong data form

            if (imagePaths.Count == 0)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.NoPhotosTaken);
                return false;
            }

            // The same list reference goes to every selected consignment that needs images; the
            // others keep their existing paths.
            foreach (var consignment in JourneyFlowData.SelectedConsignments)
            {
                if (consignment.ImageCaptureRequired)
                    consignment.ImagePaths = imagePaths;
            }

            return true;
        }

        /// <summary>
        /// Auto-accept applies only when the event data is exactly "AutoAcceptConsignmentDetails"
        /// (case-sensitive); null or any other string derives the status from the details instead.
        /// </summary>
        public async Task<bool> TriggerConsignmentCompleteAsync(EventTriggerArgs eventTriggerArgs)
        {
            var consignment = JourneyFlowData.CurrentConsignment;
            // Direct cast, so non-string event data throws here.
            var eventString = (string)eventTriggerArgs.EventData;
            var autoAcceptEventTriggered = !string.IsNullOrEmpty(eventString) && eventString.Equals("AutoAcceptConsignmentDetails");

            // Must run before the signature container is replaced below, because
            // CompleteConsignment copies the signatory and signature from it.
            CompleteConsignment(consignment, autoAcceptEventTriggered);
           
            JourneyFlowData.CurrentConsignment = null;

            // Reset the signature holder, the UI may still have a copy of this object, so we shouldn't reset the property on it.
            JourneyFlowData.ConfirmConsignmentSignatureResult = new SignatureResultContainer();

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Only an Outstanding consignment may join a multi-selection; any other status alerts and
        /// returns false. The event data must be the list item wrapper, otherwise the cast throws.
        /// </summary>
        public async Task<bool> TriggerValidateConsignmentCanBeMultiSelectedAsync(EventTriggerArgs eventTriggerArgs)
        {
            if (eventTriggerArgs.EventData == null)
                return false;
            if (((ObservableListViewModel<Consignment>)eventTriggerArgs.EventData).BaseObject.Status == ConsignmentStatus.Outstanding)
                return true;

            await AlertService.DisplayOKAlert(string.Empty, Strings.ConsignmentAlreadyActioned);
            return false;
        }

        /// <summary>
        /// Raises a change notification for CurrentSiteVisit so views bound to it re-read after the
        /// selection count changes; the event data is only checked for null.
        /// </summary>
        public async Task<bool> TriggerMultiSelectCountChangedAsync(EventTriggerArgs eventTriggerArgs)
        {
            if (eventTriggerArgs.EventData == null)
                return false;

            JourneyFlowData.TriggerOnPropertyChanged(nameof(JourneyFlowData.CurrentSiteVisit));

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Each selected consignment is completed with auto-accept on, one at a time on the thread
        /// pool, each awaited before the next. All of them read the same signature container, so
        /// every one that requires a signature gets the same signatory and image.
        /// </summary>
        public async Task<bool> TriggerMultiConsignmentCompleteAsync(EventTriggerArgs eventTriggerArgs)
        {
            var consignments = JourneyFlowData.SelectedConsignments;

            foreach (var consignment in consignments)
            {
                await Task.Run(() => CompleteConsignment(consignment, true));
            }
 
            JourneyFlowData.CurrentConsignment = null;
            JourneyFlowData.SelectedConsignments = new List<Consignment>();

            // Reset the signature holder, the UI may still have a copy of this object, so we shouldn't reset the property on it.
            JourneyFlowData.ConfirmConsignmentSignatureResult = new SignatureResultContainer();
            return true;
        }

        /// <summary>
        /// Signature data is copied only when the consignment requires it; a blank printed name or
        /// an empty image leaves the existing value in place.
        /// </summary>
        private void CompleteConsignment(Consignment consignment, bool autoAcceptConsignmentDetails)
        {
            if (consignment.SignatureRequired && JourneyFlowData.ConfirmConsignmentSignatureResult != null)
            {
                if (!string.IsNullOrWhiteSpace(JourneyFlowData.ConfirmConsignmentSignatureResult.PrintedName))
                {
                    consignment.Signatory = JourneyFlowData.ConfirmConsignmentSignatureResult.PrintedName;
                }

                if (JourneyFlowData.ConfirmConsignmentSignatureResult.SignatureImage != null && JourneyFlowData.ConfirmConsignmentSignatureResult.SignatureImage.Length > 0)
                {
                    consignment.Signature = Convert.ToBase64String(JourneyFlowData.ConfirmConsignmentSignatureResult.SignatureImage);
                }
            }

            // Auto-accept marks the consignment Complete and sets each detail's actual quantity to
            // its planned quantity, skipping status derivation.
            if (autoAcceptConsignmentDetails)
            {
                consignment.Status = ConsignmentStatus.Complete;

                if (consignment.Details == null)
                    return;

                foreach (var detail in consignment.Details)
                {
                    detail.ActualQty = detail.PlannedQty;
                }
                return;
            }

            // Checked in order. Example with two details: both Complete gives Complete; both
            // FullyRejected gives Refused; one Complete and one FullyRejected, neither
            // outstanding, gives Partial; any outstanding detail gives Outstanding. Null or empty
            // details count as Complete.
            if (consignment.Details == null || consignment.Details.Count == 0 || consignment.Details.All(x => x.Status == ConsignmentDetailStatus.Complete))
            {
                consignment.Status = ConsignmentStatus.Complete;
            }
            else if (consignment.Details.All(x => x.Status == ConsignmentDetailStatus.FullyRejected))
            {
                consignment.Status = ConsignmentStatus.Refused;
            }
            else if (consignment.Details.All(x => !x.IsOutstanding))
            {
                consignment.Status = ConsignmentStatus.Partial;
            }
            else
            {
                consignment.Status = ConsignmentStatus.Outstanding;
            }
        }

        /// <summary>
        /// Completes only consignments needing neither a signature nor images: SignatureCapture is
        /// unset or Never, and ImageCapture is unset or false. Always returns true, also when there
        /// is no site visit or consignment list.
        /// </summary>
        public Task<bool> TriggerAutoCompleteConsignmentsIfNoImageOrSignatureIsRequiredAsync()
        {
            var consignments = JourneyFlowData?.CurrentSiteVisit?.Consignments;
            if (consignments == null)
                return Task.FromResult(true);

            AutoCompleteConsignments(consignments.Where(consignment =>
                //No Requirement for Signature Capture
                (!consignment.SignatureCapture.HasValue || consignment.SignatureCapture.Value == SignatureCapture.Never) &&
                //No Requirement for Images
                (!consignment.ImageCapture.HasValue || !consignment.ImageCapture.Value)));

            return Task.FromResult(true);
        }

        /// <summary>
        /// Completes every consignment of the current site visit regardless of its capture
        /// requirements; always returns true.
        /// </summary>
        public Task<bool> TriggerAutoCompleteConsignmentsAsync()
        {
            var consignments = JourneyFlowData?.CurrentSiteVisit?.Consignments;
            if (consignments != null)
                AutoCompleteConsignments(consignments);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Sets every passed consignment to Complete whatever its current status and copies planned
        /// to actual quantity on each detail; consignments without details only get the status.
        /// </summary>
        private static void AutoCompleteConsignments(IEnumerable<Consignment> consignments)
        {
            foreach (var consignment in consignments)
            {
                consignment.Status = ConsignmentStatus.Complete;

                if (consignment.Details == null)
                    continue;

                foreach (var detail in consignment.Details)
                {
                    detail.ActualQty = detail.PlannedQty;
                }
            }
        }

        /// <summary>
        /// Same check as the multi-select validation, but here the event data is cast directly to
        /// Consignment, not to its list wrapper.
        /// </summary>
        public async Task<bool> TriggerCheckIfConsignmentOutstandingAsync(EventTriggerArgs eventTriggerArgs)
        {
            if (eventTriggerArgs.EventData == null)
                return false;
            if (((Consignment)eventTriggerArgs.EventData).Status == ConsignmentStatus.Outstanding)
                return true;

            await AlertService.DisplayOKAlert(string.Empty, Strings.ConsignmentAlreadyActioned);
            return false;
        }

        public async Task<bool> TriggerCheckIfAllConsignmentDetailsActionedAsync()
        {
            // Returns true when Details is null, empty or has no outstanding entry; the comparison
            // with true covers the null case.
            if (JourneyFlowData.CurrentConsignment.Details?.Any(x => x.IsOutstanding) != true)
                return true;

            await AlertService.DisplayOKAlert(string.Empty, Strings.OutstandingConsignmentDetails);
            return false;
        }

        /// <summary>
        /// Makes the tapped detail the CurrentDetail that the quantity and clause triggers below
        /// work on; event data of any other type returns false.
        /// </summary>
        public async Task<bool> TriggerSelectConsignmentDetailAsync(EventTriggerArgs triggerArgs)
        {
            object selectedDetail = triggerArgs.EventData;
            if (selectedDetail == null || !(selectedDetail is ConsignmentDetailsListViewModel detail))
            {
                return await Task.FromResult(false);
            }

            JourneyFlowData.CurrentDetail = detail.Detail;
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Looks up the first detail whose barcode equals the scan exactly. Unknown and fully
        /// actioned items play the invalid-scan sound and alert, yet the method still returns true.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailsBarcodeScannedAsync(EventTriggerArgs eventTriggerArgs)
        {
            if (eventTriggerArgs.EventData == null)
                return false;

            var barcode = (string)eventTriggerArgs.EventData;

            var detail = JourneyFlowData.CurrentConsignment.Details.FirstOrDefault(x => x.Barcode == barcode);

            if (detail == null)
            {
                AudioPlayerHelper.PlayInvalidBarcodeScanAudio();
                await AlertService.DisplayOKAlert(Strings.TitleWarning, Strings.ItemScannedDoesNotExistInConsignment);
            }
            else if (Math.Abs(detail.ActualQty) + Math.Abs(detail.GetRejectedQty) >= Math.Abs(detail.PlannedQty))
            {
                AudioPlayerHelper.PlayInvalidBarcodeScanAudio();
                await AlertService.DisplayOKAlert(Strings.TitleWarning, Strings.ItemScannedFullyActioned);
            }
            else
            {
                // The preference is stored as text and parsed with int.Parse, so a value that is
                // not a whole number throws.
                int minMultiScanQty = int.Parse(PreferencesWrapper.Get<string>("ConsignmentDetail.MultiScanQuantity", "0", HostSystemProvider.GetActiveSystem()?.Id));

                // Example: with the preference at 10, a detail planned at 12 leaves this step with
                // the "MultiScan" result, while one planned at 4 just gains one accepted unit. A
                // preference of 0 always takes the one-unit path.
                if (minMultiScanQty > 0 && detail.PlannedQty >= minMultiScanQty)
                {
                    JourneyFlowData.CurrentDetail = detail;

                    // Clears any filter so the details list shows every detail again before the
                    // step is left.
                    SetFilteredDetails(null);

                    await App.CurrentWorkflow.CurrentStep.CompleteStep("MultiScan", true);
                }
                else
                {
                    detail.ActualQty += 1;
                    // Notifies DetailGrouping so grouped views re-read the changed quantity.
                    JourneyFlowData.TriggerOnPropertyChanged(nameof(JourneyFlowData.DetailGrouping));
                }
            }

            return true;
        }

        /// <summary>
        /// The event data names the step to return to after the clause flow. Only overage codes
        /// (Include) are offered, matching the current detail's category and the group type derived
        /// from the consignment type.
        /// </summary>
        public async Task<bool> TriggerStartOverageClauseConsignmentDetailFlowAsync(EventTriggerArgs eventTriggerArgs)
        {
            var nextStepId = (string)eventTriggerArgs.EventData;

            var clauseGroupCategory = JourneyFlowData.CurrentDetail.Category;

            var clauseGroupType = ClauseLogic.GetClauseGroupType(JourneyFlowData.CurrentConsignment.Type);

            var clauseCodeConfig = new ClauseCodeViewModel.ClauseCodeConfig
            {
                ClauseSelectionTitle = Strings.OverageReason,
                ClauseCodesFilterOptions = new ClauseCodesFilterOptions
                {
                    ClauseCodeLevel = ClauseCodeLevel.ConsignmentDetail,
                    ClauseGroupCategory = clauseGroupCategory,
                    ClauseGroupType = clauseGroupType,
                    OverageFilterMethod = ClauseCodeFilterMethod.Include
                },
                ResultContainer = JourneyFlowData.ClauseCodeResult,
                Group2Title = Strings.Reason
            };

            await StartClauseFlow(OverageFlow, clauseCodeConfig, nextStepId);
            return true;
        }

        /// <summary>
        /// The event data is the filter text; null returns false, while an empty string restores
        /// the full list.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailsFilterAsync(EventTriggerArgs eventTriggerArgs)
        {
            if (eventTriggerArgs.EventData == null)
                return false;

            var filter = (string)eventTriggerArgs.EventData;
            SetFilteredDetails(filter);
            return await Task.FromResult(true);
        }

        /// <summary>
        /// An empty or null filter shows the consignment's own details list by reference; otherwise
        /// the matches are copied into a new list.
        /// </summary>
        private void SetFilteredDetails(string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                JourneyFlowData.FilteredDetails = JourneyFlowData.CurrentConsignment.Details;
                return;
            }

            JourneyFlowData.FilteredDetails = GetFilteredDetails(filter).ToList();
        }

        private IEnumerable<Detail> GetFilteredDetails(string filter)
        {
            //As there's 6 possible fields to filter against, we've created a pref for a comma separated list which can be
            //configured to show only those selected fields against which to apply the filter.  If not specified, will default to
            //detailref.

            var barcodeFields = PreferencesWrapper.Get<string>("ConsignmentDetail.BarcodeFields", "", HostSystemProvider.GetActiveSystem()?.Id);
            // Entries are split on commas without trimming and compared whole and
            // case-insensitively, so a space after a comma stops that name matching; unknown names
            // are ignored. Example: "DetailRef,ConsDetailInfo1" with filter "ab" keeps a detail
            // whose Info1 is "XAB1".
            var nameFieldList = !string.IsNullOrEmpty(barcodeFields) ? new List<string>(barcodeFields.Split(',')) : new List<string> { "detailref" };

            // Matching is a case-insensitive substring test on any configured field. A null value
            // in a configured field does not match.
            return JourneyFlowData.CurrentConsignment.Details.Where(x =>
                (nameFieldList.Contains("customerdetailref", StringComparer.InvariantCultureIgnoreCase) && x.CustomerDetailRef?.ToLowerInvariant().Contains(filter.ToLowerInvariant()) == true) ||
                (nameFieldList.Contains("consdetailinfo1", StringComparer.InvariantCultureIgnoreCase) && x.Info1?.ToLowerInvariant().Contains(filter.ToLowerInvariant()) == true) ||
                (nameFieldList.Contains("consdetailinfo2", StringComparer.InvariantCultureIgnoreCase) && x.Info2?.ToLowerInvariant().Contains(filter.ToLowerInvariant()) == true) ||
                (nameFieldList.Contains("consdetailinfo3", StringComparer.InvariantCultureIgnoreCase) && x.Info3?.ToLowerInvariant().Contains(filter.ToLowerInvariant()) == true) ||
                (nameFieldList.Contains("consdetailinfo4", StringComparer.InvariantCultureIgnoreCase) && x.Info4?.ToLowerInvariant().Contains(filter.ToLowerInvariant()) == true) ||
                (nameFieldList.Contains("detailref", StringComparer.InvariantCultureIgnoreCase) && x.DetailRef?.ToLowerInvariant().Contains(filter.ToLowerInvariant()) == true)
            );
        }

        /// <summary>
        /// Reverses a clause's quantities: clean and overage clauses were counted in ActualQty,
        /// overage ones also in OverageQty, and all others in RejectedQty, mirroring the confirm
        /// triggers below.
        /// </summary>
        public async Task<bool> TriggerRemoveClauseFromDetailAsync(EventTriggerArgs eventTriggerArgs)
        {
            if (!(eventTriggerArgs.EventData is DetailClause detailClause))
            {
                return await Task.FromResult(false);
            }

            JourneyFlowData.CurrentDetail.Clauses.Remove(detailClause);

            if (detailClause.Clean || detailClause.Overage)
            {
                this.JourneyFlowData.CurrentDetail.ActualQty -= detailClause.Qty;

                if (detailClause.Overage)
                {
                    this.JourneyFlowData.CurrentDetail.OverageQty -= detailClause.Qty;
                }
            }
            else
            {
                this.JourneyFlowData.CurrentDetail.RejectedQty = this.JourneyFlowData.CurrentDetail.RejectedQty - detailClause.Qty;
            }

            // Forces the detail summary to refresh after the quantities change.
            this.JourneyFlowData.ForceDetailSummaryRefresh();
            return await Task.FromResult(true);
        }

        /// <summary>
        /// The allowed range is 0 to planned minus rejected. Example: planned 10, rejected 3 gives
        /// a maximum of 7; the entry starts at 7 when nothing is accepted yet, or at the current
        /// actual quantity, say 4, otherwise.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailEnterAcceptedQuantityAsync()
        {
            var maxValue = JourneyFlowData.CurrentDetail.PlannedQty - JourneyFlowData.CurrentDetail.RejectedQty;
            var detailActualQty = JourneyFlowData.CurrentDetail.ActualQty;
            var enteredQty = detailActualQty == 0 ? maxValue : detailActualQty;

            JourneyFlowData.DetailAcceptedQty = new DetailAcceptedQtyViewModel
            {
                MinValue = 0,
                MaxValue = maxValue,
                EnteredQty = enteredQty,
                QtyPrecision = JourneyFlowData.CurrentDetail.QtyPrecision
            };

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Consumes the staging model created by the enter trigger and clears it, so calling this
        /// without that step first throws.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailConfirmAcceptedQuantityAsync()
        {
            JourneyFlowData.CurrentDetail.ActualQty = JourneyFlowData.DetailAcceptedQty.EnteredQty;
            JourneyFlowData.DetailAcceptedQty = null;
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Takes only the first captured path. A missing image blocks with an alert only when the
        /// clause demands an image; otherwise the path, possibly null, is stored.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailConfirmClausedImageAsync()
        {
            string image = null;

            if (App.CurrentWorkflow.CurrentStep.DataSource is List<string> imagePaths)
                image = imagePaths.FirstOrDefault();

            if (JourneyFlowData.ClauseCodeResult.ImageCaptureRequired == Requirement.Yes && image == null)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.NoPhotosTaken);
                return false;
            }

            JourneyFlowData.ClauseCodeResult.ImagePath = image;

            return true;
        }

        /// <summary>
        /// The minimum is one step at the detail's precision: precision 0 gives 1, precision 2
        /// gives 0.01. The maximum is the quantity still unaccounted for on the detail.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailEnterClausedQuantityAsync()
        {
            int decimalPlaces = JourneyFlowData.CurrentDetail.QtyPrecision;
            double val = Math.Pow(0.1, decimalPlaces);

            var minValue = decimalPlaces == 0 ? 1f : (float)val;

            JourneyFlowData.DetailClausedQty = new DetailClauseQtyViewModel
            {
                MinValue = minValue,
                MaxValue = JourneyFlowData.CurrentDetail.QuantityUnaccountedFor,
                EnteredQty = minValue,
                QtyPrecision = JourneyFlowData.CurrentDetail.QtyPrecision
            };

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Same minimum as the claused quantity, but with no practical upper bound, since overage
        /// exceeds the planned amount.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailEnterOverageQuantityAsync()
        {
            int decimalPlaces = JourneyFlowData.CurrentDetail.QtyPrecision;
            double val = Math.Pow(0.1, decimalPlaces);

            var minValue = decimalPlaces == 0 ? 1f : (float)val;

            JourneyFlowData.DetailClausedQty = new DetailClauseQtyViewModel
            {
                MinValue = minValue,
                MaxValue = float.MaxValue,
                EnteredQty = minValue,
                QtyPrecision = JourneyFlowData.CurrentDetail.QtyPrecision
            };

            return await Task.FromResult(true);
        }


        /// <summary>
        /// A claused quantity counts as rejected; the amount and precision are copied into the
        /// clause result for the completion step, then the staging model is cleared.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailConfirmClausedQuantityAsync()
        {
            JourneyFlowData.CurrentDetail.RejectedQty += JourneyFlowData.DetailClausedQty.EnteredQty;
            JourneyFlowData.ClauseCodeResult.Quantity = JourneyFlowData.DetailClausedQty.EnteredQty;
            JourneyFlowData.ClauseCodeResult.Precision = JourneyFlowData.DetailClausedQty.QtyPrecision;
            JourneyFlowData.DetailClausedQty = null;
            return await Task.FromResult(true);
        }

        /// <summary>
        /// An overage quantity raises both the accepted and overage totals, which the clause
        /// removal trigger subtracts again.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailConfirmOverageQuantityAsync()
        {
            JourneyFlowData.CurrentDetail.ActualQty += JourneyFlowData.DetailClausedQty.EnteredQty;
            JourneyFlowData.CurrentDetail.OverageQty += JourneyFlowData.DetailClausedQty.EnteredQty;
            JourneyFlowData.ClauseCodeResult.Quantity = JourneyFlowData.DetailClausedQty.EnteredQty;
            JourneyFlowData.ClauseCodeResult.Precision = JourneyFlowData.DetailClausedQty.QtyPrecision;
            JourneyFlowData.DetailClausedQty = null;
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Builds the detail clause from ClauseCodeResult. Any captured image is read from disk
        /// synchronously, embedded as Base64 and the file deleted, so the path is unusable
        /// afterwards.
        /// </summary>
        public async Task<bool> TriggerConsignmentDetailCompleteClauseProcessAsync()
        {
            var activeDetail = JourneyFlowData.CurrentDetail;
            var clauseResultContainer = JourneyFlowData.ClauseCodeResult;

            var detailClause = new DetailClause
            {
                Code = clauseResultContainer.ClauseCode,
                SubCode = clauseResultContainer.SubClauseCode,
                Description = clauseResultContainer.ClauseCodeDescription,
                Qty = clauseResultContainer.Quantity,
                Precision = clauseResultContainer.Precision,
                Comments = clauseResultContainer.AdditionalSupportingText,
                Clean = clauseResultContainer.Clean,
                Overage = clauseResultContainer.Overage
            };

            if (!string.IsNullOrEmpty(JourneyFlowData.ClauseCodeResult.ImagePath))
            {
                var fileHandler = IoC.ServiceLocator.Resolve<IFileHandler>();
                var bytes = File.ReadAllBytes(JourneyFlowData.ClauseCodeResult.ImagePath);
                detailClause.Image = Convert.ToBase64String(bytes);
                fileHandler.DeleteFile(JourneyFlowData.ClauseCodeResult.ImagePath);
            }

            // A null or empty clause list is replaced by a new list holding only this clause; a
            // non-empty one is appended to.
            if (activeDetail.Clauses?.Count > 0)
            {
                activeDetail.Clauses.Add(detailClause);
            }
            else
            {
                activeDetail.Clauses = new List<DetailClause> { detailClause };
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Consignment-level refusal: any image is embedded and its file deleted as for detail
        /// clauses.
        /// </summary>
        public async Task<bool> TriggerClauseConsignmentAsync()
        {
            var activeConsignment = JourneyFlowData.CurrentConsignment;
            var clauseResultContainer = JourneyFlowData.ClauseCodeResult;

            var clause = new Clause
            {
                Code = clauseResultContainer.ClauseCode,
                SubCode = clauseResultContainer.SubClauseCode,
                Comments = clauseResultContainer.AdditionalSupportingText,
            };

            if (!string.IsNullOrEmpty(clauseResultContainer.ImagePath))
            {
                var fileHandler = IoC.ServiceLocator.Resolve<IFileHandler>();
                var bytes = File.ReadAllBytes(clauseResultContainer.ImagePath);
                clause.Image = Convert.ToBase64String(bytes);
                fileHandler.DeleteFile(clauseResultContainer.ImagePath);
            }

            // Reset runs before Clause and Status are assigned, so those two values are the ones
            // left after this trigger, whatever Reset changes.
            activeConsignment.Reset();
            activeConsignment.Clause = clause;
            activeConsignment.Status = ConsignmentStatus.Refused;

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Toggles a list item: a Refused consignment may be reset, any other status may be
        /// rejected. Declining either prompt returns true with nothing changed.
        /// </summary>
        public async Task<bool> TriggerStartConsignmentRejectOrResetAsync(EventTriggerArgs eventTriggerArgs)
        {
            var obsConsignment = eventTriggerArgs.EventData as ObservableListViewModel<Consignment>;
            if (obsConsignment == null)
                return false;

            var consignment = obsConsignment.BaseObject;

            if (consignment.Status == ConsignmentStatus.Refused)
            {
                if (await AlertService.DisplayYesNoAlert(Strings.ResetConsignment, Strings.ResetConsignmentMessage))
                {
                    consignment.Reset();
                    obsConsignment.RefreshBaseObject();

                    // Clears the site visit's wrapper list and notifies ObservableConsignments so
                    // bound lists re-read it after the reset.
                    JourneyFlowData.CurrentSiteVisit.ObservableConsignments = null;
                    JourneyFlowData.TriggerOnPropertyChanged(nameof(JourneyFlowData.ObservableConsignments));
                }
            }
            else if (await AlertService.DisplayYesNoAlert(Strings.RejectConsignment, Strings.RejectConsignmentMessage))
            {
                // Rejection needs clause filter options for the consignment's type; a null or
                // unlisted type alerts, logs and returns false before any state changes.
                if (consignment.Type == null || !JourneyFlowData.ConsignmentClauseCodesFilterOptions.ContainsKey(consignment.Type))
                {
                    await AlertService.DisplayOKAlert(Strings.RejectConsignment, Strings.FailedToStartConsignmentClauseFlow);
                    Logger.LogMessage(LogLevel.Error, Strings.FailedToStartConsignmentClauseFlow);
                    return false;
                }

                // Set before the clause flow starts so the refusal trigger later clauses this
                // consignment.
                JourneyFlowData.CurrentConsignment = consignment;

                var clauseCodesFilterOptions = JourneyFlowData.ConsignmentClauseCodesFilterOptions[consignment.Type];

                var clauseCodeConfig = new ClauseCodeViewModel.ClauseCodeConfig
                {
                    ClauseSelectionTitle = Strings.RejectConsignment,
                    ClauseCodesFilterOptions = clauseCodesFilterOptions,
                    ResultContainer = JourneyFlowData.ClauseCodeResult,
                    Group2Title = Strings.Reason
                };

                await StartClauseFlow(ClauseFlow, clauseCodeConfig, "EvaluateIfConsignmentClaused");
            }

            return true;
        }

        /// <summary>
        /// Problem clause for the current detail; unlike the overage trigger, overage codes are
        /// excluded.
        /// </summary>
        public async Task<bool> TriggerStartClauseConsignmentDetailFlowAsync(EventTriggerArgs eventTriggerArgs)
        {
            var nextStepId = (string)eventTriggerArgs.EventData;

            var clauseGroupCategory = JourneyFlowData.CurrentDetail.Category;

            var clauseGroupType = ClauseLogic.GetClauseGroupType(JourneyFlowData.CurrentConsignment.Type);

            var clauseCodeConfig = new ClauseCodeViewModel.ClauseCodeConfig
            {
                ClauseSelectionTitle = Strings.ProblemReason,
                ClauseCodesFilterOptions = new ClauseCodesFilterOptions
                {
                    ClauseCodeLevel = ClauseCodeLevel.ConsignmentDetail,
                    ClauseGroupCategory = clauseGroupCategory,
                    ClauseGroupType = clauseGroupType,
                    OverageFilterMethod = ClauseCodeFilterMethod.Exclude
                },
                ResultContainer = JourneyFlowData.ClauseCodeResult,
                Group2Title = Strings.Reason
            };

            await StartClauseFlow(ClauseFlow, clauseCodeConfig, nextStepId);
            return true;
        }

        /// <summary>
        /// Builds the child clause workflow with a data upload step appended, wraps it in a step
        /// that removes itself once the child completes and then moves to nextStepId. The wrapper
        /// must be added to the current workflow before the current step completes with a jump to
        /// its id. Always returns true.
        /// </summary>
        private async Task<bool> StartClauseFlow(string workflowName, ClauseCodeViewModel.ClauseCodeConfig clauseCodeConfig, string nextStepId)
        {
            var builder = new WorkflowBuilder();
            var clauseFlow = builder.CreateClauseFlow(workflowName, clauseCodeConfig, JourneyFlowData);
            clauseFlow.AddStep(DataUploadStepHelper.DataUploadStep());

            var clauseFlowChildFlowStep = new ChildFlowStep
            {
                Id = "ClauseFlowStep",
                RemoveChildFlowStepWhenChildFlowComplete = true,
                ChildWorkflow = clauseFlow,
                Results = { { "Default", new ChangeStepStepResult(nextStepId) } }
            };

            App.CurrentWorkflow.CurrentStep.Workflow.AddStep(clauseFlowChildFlowStep);
            await App.CurrentWorkflow.CurrentStep.CompleteStep(new ChangeStepStepResult(clauseFlowChildFlowStep.Id), true);
            return true;
        }
        #endregion

        #region Evaluation Criteria

        /// <summary>
        /// Evaluation criteria read CurrentConsignment, so they assume a flow has set it.
        /// </summary>
        public bool EvaluationCheckIfSignatureRequired()
        {
            return JourneyFlowData.CurrentConsignment.SignatureRequired;
        }

        public bool EvaluationCheckIfImageRequired()
        {
            return JourneyFlowData.CurrentConsignment.ImageCaptureRequired;
        }

        /// <summary>
        /// A clause flow counts as finished once its result holds a non-blank clause code; a null
        /// result counts as not finished.
        /// </summary>
        public bool EvaluationCheckIfClauseFlowCompleted()
        {
            return !(string.IsNullOrWhiteSpace(JourneyFlowData.ClauseCodeResult?.ClauseCode));
        }

        /// <summary>
        /// Multi-selection checks; an empty selection answers false for both images and signatures.
        /// </summary>
        public bool EvaluationCheckIfAnySelectedConsignmentsRequireImage()
        {
            return JourneyFlowData.SelectedConsignments.Any(x => x.ImageCaptureRequired);
        }

        public bool EvaluationCheckIfAnySelectedConsignmentsRequireSignature()
        {
            return JourneyFlowData.SelectedConsignments.Any(x => x.SignatureRequired);
        }
        #endregion
    }
}
