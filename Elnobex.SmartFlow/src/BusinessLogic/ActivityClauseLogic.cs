/*
 * Runs the data side of a clause-selection workflow. OnClauseFlowStarting takes the result
 * container from the "ClauseSelection" step's config and puts it in ClauseFlowData, and later
 * evaluation and trigger calls read and fill that shared ClauseCodeResult. Clause codes come from
 * a Couchbase document keyed by the active host system id, narrowed by the result's filter
 * options. The evaluation methods decide whether selection, quantity and an image are needed. The
 * triggers fill the result from the first matching code or the first photo, or clear it on cancel.
 * OnClauseFlowStarting has to run before any member that reads ClauseCodeResult.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Workflows;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class ActivityClauseLogic : BaseLogic
    {
        private readonly ICouchbaseDataService _couchbaseDataService;
        /// <summary>
        /// Created once in the constructor, so every step of the flow shares this holder and its
        /// ClauseCodeResult.
        /// </summary>
        private ClauseFlowData ClauseFlowData { get; }

        public ActivityClauseLogic(BaseLogicParameters parameters, ICouchbaseDataService couchbaseDataService) : base(parameters)
        {
            ClauseFlowData = new ClauseFlowData();
            _couchbaseDataService = couchbaseDataService;
        }

        public void OnClauseFlowStarting(WorkflowArgs workflowArgs)
        {
            var step = workflowArgs.Workflow.FindStepById("ClauseSelection");
            // When the workflow has no ClauseSelection step, ClauseCodeResult keeps whatever it
            // held before, which is null after a cancellation.
            if (step == null)
                return;

            var config = (ClauseCodeViewModel.ClauseCodeConfig)step.Config;
            // From here on, the evaluations and triggers read and write this container.
            ClauseFlowData.ClauseCodeResult = config.ResultContainer;
        }

        public void OnClauseFlowCompleted(WorkflowArgs workflowArgs)
        {
            // The cast expects the running workflow to be a ClauseFlow; CompleteAction runs only
            // when one is set.
            var clauseFlow = (ClauseFlow)workflowArgs.Workflow;
            clauseFlow.CompleteAction?.Invoke();
        }

        public IList<ClauseCode> GetClauseCodes()
        {
            var systemId = HostSystemProvider.ActiveSystemId;
            // With no active system there is no document key, so an empty list comes back without
            // a storage read.
            if (string.IsNullOrWhiteSpace(systemId))
                return new List<ClauseCode>();

            return _couchbaseDataService.Get<Clauses>(Clauses.KeyForId(systemId)).Codes;
        }

        public IList<ClauseCode> GetClauseCodes(ClauseCodesFilterOptions filterOptions)
        {
            var codes = GetClauseCodes();
            return ClauseCodesFilter.Filter(codes, filterOptions);
        }

        public bool IsClauseSelectionRequired => ClauseSelectionRequired(ClauseFlowData.ClauseCodeResult.ClauseCodesFilterOptions);

        /// <summary>
        /// Quantity is asked for at every clause code level except Site and Consignment.
        /// </summary>
        public bool IsClauseQuantityRequired => ClauseFlowData.ClauseCodeResult.ClauseCodesFilterOptions.ClauseCodeLevel != ClauseCodeLevel.Site && ClauseFlowData.ClauseCodeResult.ClauseCodesFilterOptions.ClauseCodeLevel != ClauseCodeLevel.Consignment;

        /// <summary>
        /// Selection can be skipped only when exactly one code matches, that code needs no text and
        /// it has at most one sub-clause. For example, zero or two matches need selection, and so
        /// does one match with two sub-clauses.
        /// </summary>
        private bool ClauseSelectionRequired(ClauseCodesFilterOptions filterOptions)
        {
            var filteredClauseCodes = GetClauseCodes(filterOptions);

            if (filteredClauseCodes.Count < 1 || filteredClauseCodes.Count > 1)
                return true;

            if (filteredClauseCodes.Count != 1)
                return false;

            if (filteredClauseCodes[0].TextRequired != Requirement.No)
                return true;

            if (filteredClauseCodes[0].SubClauses.Count > 1)
                return true;
            return false;
        }

        public async Task<bool> TriggerSelectFirstClauseAsync()
        {
            var clauseCodes = GetClauseCodes(ClauseFlowData.ClauseCodeResult.ClauseCodesFilterOptions);
            if (clauseCodes.Count == 0)
            {
                return await Task.FromResult(false);
            }

            // Takes the first filtered code as the choice and clears the group code and supporting
            // text so nothing from an earlier selection remains.
            ClauseFlowData.ClauseCodeResult.ClauseGroupCode = null;
            ClauseFlowData.ClauseCodeResult.ClauseCode = clauseCodes[0].Code;
            ClauseFlowData.ClauseCodeResult.ClauseCodeDescription = clauseCodes[0].Description;
            ClauseFlowData.ClauseCodeResult.AdditionalSupportingText = null;
            ClauseFlowData.ClauseCodeResult.Clean = clauseCodes[0].Clean;
            ClauseFlowData.ClauseCodeResult.ImageCaptureRequired = clauseCodes[0].ImageRequired;
            ClauseFlowData.ClauseCodeResult.Overage = clauseCodes[0].Overage;

            // Uses the first sub-clause when there is one; otherwise both sub-clause fields are
            // reset so a previous sub-clause is not kept.
            if (clauseCodes[0].SubClauses.Count > 0)
            {
                ClauseFlowData.ClauseCodeResult.SubClauseCode = clauseCodes[0].SubClauses[0].Code;
                ClauseFlowData.ClauseCodeResult.SubClauseCodeDescription = clauseCodes[0].SubClauses[0].Description;
            }
            else
            {
                ClauseFlowData.ClauseCodeResult.SubClauseCode = null;
                ClauseFlowData.ClauseCodeResult.SubClauseCodeDescription = null;
            }

            return await Task.FromResult(true);
        }

        public async Task<bool> TriggerClauseFlowCancelledAsync()
        {
            // After this, members that read ClauseCodeResult need OnClauseFlowStarting to set it
            // again.
            ClauseFlowData.ClauseCodeResult = null;

            return await Task.FromResult(true);
        }

        public bool EvaluationCheckIfImageCaptureRequired()
        {
            // Any value other than Requirement.No counts as needing the image step.
            return ClauseFlowData.ClauseCodeResult.ImageCaptureRequired != Requirement.No;
        }

        public bool EvaluationCheckIfClauseSelectionRequired()
        {
            return IsClauseSelectionRequired;
        }

        public bool EvaluationCheckIfQuantityRequired()
        {
            return IsClauseQuantityRequired;
        }

        /// <summary>
        /// Maps a consignment type to a clause group type: "C" gives "COLLECT", "D" gives
        /// "DELIVERY", and anything else, null included, gives an empty string.
        /// </summary>
        public static string GetClauseGroupType(string consignmentType)
        {
            switch (consignmentType)
            {
                case "C":
                    return "COLLECT";
                case "D":
                    return "DELIVERY";
                default:
                    return string.Empty;
            }
        }

        public async Task<bool> TriggerConfirmClausedImageAsync()
        {
            string imagePath = null;
            // The current step's data source is read as the list of captured photo paths, and only
            // the first is kept.
            if (App.CurrentWorkflow.CurrentStep.DataSource is List<string> photos)
            {
                imagePath = photos.FirstOrDefault();
            }

            // Only a Yes requirement stops the step with an alert when there is no photo; other
            // values go on with a null image path.
            if (ClauseFlowData.ClauseCodeResult.ImageCaptureRequired == Requirement.Yes && imagePath is null)
            {
                await AlertService.DisplayOKAlert(string.Empty, Strings.NoPhotosTaken);
                return false;
            }

            ClauseFlowData.ClauseCodeResult.ImagePath = imagePath;
            return await Task.FromResult(true);
        }
    }
}
