/*
 * Supplies the clause-code workflow with its data and decisions, reading and writing the
 * ClauseCodeResult held on the session's JourneyFlowData. When a clause flow starts, the result is
 * reset and takes its filter options from the flow's "ClauseSelection" step, and the later checks
 * and selections all use those options. Codes come from the Clauses document for the active host
 * system in Couchbase, filtered by those options, unless consignment-level codes are already held
 * on the journey. The evaluation methods decide whether the user must pick a clause or enter a
 * quantity, and whether photos are needed; TriggerSelectFirstClauseAsync fills the result from the
 * first matching code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using static Elnobex.SmartFlow.ViewModels.ClauseCodeViewModel;
using Elnobex.SmartFlow.Workflows;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedParameter.Global

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class ClauseLogic : BaseLogic
    {
        readonly ICouchbaseDataService _couchbaseDataService;

        JourneyFlowData JourneyFlowData { get; }

        public ClauseLogic(BaseLogicParameters parameters, ICouchbaseDataService couchbaseDataService) : base(parameters)
        {
            // Read once here, whereas the cancel and image checks read
            // App.TmcUserSession.JourneyFlowData again on each call.
            JourneyFlowData = App.TmcUserSession.JourneyFlowData;
            _couchbaseDataService = couchbaseDataService;
        }

        public void OnClauseFlowStarting(WorkflowArgs workflowArgs)
        {
            var clauseFlow = workflowArgs.Workflow;
            var result = JourneyFlowData.ClauseCodeResult;
            // The previous selection is cleared first; if the flow has no "ClauseSelection" step,
            // the filter options stay as Reset leaves them.
            JourneyFlowData.ClauseCodeResult.Reset();

            var step = clauseFlow.FindStepById("ClauseSelection");
            if (step != null)
            {
                // Throws InvalidCastException if the step's config is not a ClauseCodeConfig.
                var config = (ClauseCodeConfig)step.Config;
                result.ClauseCodesFilterOptions = config.ClauseCodesFilterOptions;
            }
        }

        /// <summary>
        /// The cast throws for any flow that is not a ClauseFlow; a null CompleteAction is skipped.
        /// </summary>
        public void OnClauseFlowCompleted(WorkflowArgs workflowArgs)
        {
            ((ClauseFlow)(workflowArgs.Workflow)).CompleteAction?.Invoke();
        }

        public IList<ClauseCode> GetClauseCodes()
        {
            string hostSystemId = HostSystemProvider.ActiveSystemId;
            // With no active host system, an empty list is returned without a database lookup.
            if (string.IsNullOrWhiteSpace(hostSystemId)) return new List<ClauseCode>();

            Clauses clauses = _couchbaseDataService.Get<Clauses>(Clauses.KeyForId(hostSystemId));
            // A missing document or null Codes also gives an empty list rather than null.
            return clauses?.Codes ?? new List<ClauseCode>();
        }

        public IList<ClauseCode> GetClauseCodes(ClauseCodesFilterOptions filterOptions)
        {
            // Consignment-level requests return the journey's cached codes unfiltered whenever
            // that list has entries.
            if (filterOptions.ClauseCodeLevel == ClauseCodeLevel.Consignment && JourneyFlowData?.CurrentConsignmentClauseCodes?.Count > 0)
            {
                return JourneyFlowData.CurrentConsignmentClauseCodes;
            }
            return ClauseCodesFilter.Filter(GetClauseCodes(), filterOptions);
        }

        public bool IsClauseSelectionRequired => ClauseSelectionRequired(JourneyFlowData.ClauseCodeResult.ClauseCodesFilterOptions);

        /// <summary>
        /// Quantity is asked for at every level except Site and Consignment.
        /// </summary>
        public bool IsClauseQuantityRequired =>
            JourneyFlowData.ClauseCodeResult.ClauseCodesFilterOptions.ClauseCodeLevel != ClauseCodeLevel.Site &&
            JourneyFlowData.ClauseCodeResult.ClauseCodesFilterOptions.ClauseCodeLevel != ClauseCodeLevel.Consignment;

        private bool ClauseSelectionRequired(ClauseCodesFilterOptions filterOptions)
        {
            var filteredClauseCodes = GetClauseCodes(filterOptions);
            // Zero or several codes need a user choice. A single code needs one only if its text
            // requirement is not the default or it has more than one subclause; e.g. one code with
            // one subclause and default TextRequired is chosen automatically.
            switch (filteredClauseCodes.Count)
            {
                case 0:
                case > 1:
                    return true;
                case 1:
                    if (filteredClauseCodes[0].TextRequired != default(Requirement))
                    {
                        return true;
                    }
                    return filteredClauseCodes[0].SubClauses.Count > 1;
            }
            return false;
        }

        public async Task<bool> TriggerSelectFirstClauseAsync()
        {
            var clauseCodes = GetClauseCodes(JourneyFlowData.ClauseCodeResult.ClauseCodesFilterOptions);
            // With no matching codes, false is returned and the result is left as it was.
            if (clauseCodes.Count == 0)
            {
                return await Task.FromResult(false);
            }
            // Takes the first code and, if any, its first subclause; group code and supporting
            // text are cleared so no earlier choice remains.
            JourneyFlowData.ClauseCodeResult.ClauseGroupCode = null;
            JourneyFlowData.ClauseCodeResult.ClauseCode = clauseCodes[0].Code;
            JourneyFlowData.ClauseCodeResult.ClauseCodeDescription = clauseCodes[0].Description;
            JourneyFlowData.ClauseCodeResult.AdditionalSupportingText = null;

            JourneyFlowData.ClauseCodeResult.Clean = clauseCodes[0].Clean;
            JourneyFlowData.ClauseCodeResult.ImageCaptureRequired = clauseCodes[0].ImageRequired;
            JourneyFlowData.ClauseCodeResult.Overage = clauseCodes[0].Overage;
            if (clauseCodes[0].SubClauses.Count > 0)
            {
                JourneyFlowData.ClauseCodeResult.SubClauseCode = clauseCodes[0].SubClauses[0].Code;
                JourneyFlowData.ClauseCodeResult.SubClauseCodeDescription = clauseCodes[0].SubClauses[0].Description;
            }
            else
            {
                JourneyFlowData.ClauseCodeResult.SubClauseCode = null;
                JourneyFlowData.ClauseCodeResult.SubClauseCodeDescription = null;
            }
            return await Task.FromResult(true);
        }

        public async Task<bool> TriggerClauseFlowCancelledAsync()
        {
            // Only the code is cleared; the other result fields keep their values.
            App.TmcUserSession.JourneyFlowData.ClauseCodeResult.ClauseCode = null;
            return await Task.FromResult(true);
        }

        public bool EvaluationCheckIfImageCaptureRequired()
        {
            // Any value other than No, not just Yes, counts as requiring photos.
            return App.TmcUserSession.JourneyFlowData.ClauseCodeResult.ImageCaptureRequired != Requirement.No;
        }

        public bool EvaluationCheckIfClauseSelectionRequired()
        {
            return IsClauseSelectionRequired;
        }

        public bool EvaluationCheckIfQuantityRequired()
        {
            return IsClauseQuantityRequired;
        }

        public static string GetClauseGroupType(string consignmentType)
        {
            // "C" gives "COLLECT" and "D" gives "DELIVERY"; any other value, null included, gives
            // an empty string.
            return consignmentType switch
            {
                "C" => "COLLECT",
                "D" => "DELIVERY",
                _ => string.Empty
            };
        }
    }
}
