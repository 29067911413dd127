/*
 * Base workflow for a site visit, holding the visit and a clause code result container, with step
 * ID constants and an overridable ReloadData hook.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Workflows
{
    public class SiteFlow : WorkflowBase
    {
        public const string InTransitStepId = "InTransitStep";
        public const string ClauseSiteStepId = "ClauseSite";
        public const string ConsignmentListStepId = "ConsignmentList";
        public const string DepartSiteStepId = "DepartSite";

        /// <summary>
        /// Both constructors create the clause code container, the site visit one by chaining here,
        /// so SiteVisitClauseCodeResult starts non-null.
        /// </summary>
        public SiteFlow()
        {
            SiteVisitClauseCodeResult = new ClauseCodeViewModel.ClauseCodeResultContainer();
        }

        public SiteFlow(SiteVisit siteVisit)
            : this()
        {
            SiteVisit = siteVisit;
        }

        public SiteVisit SiteVisit { get; set; }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public virtual void ReloadData(Journey journey, SiteVisit siteVisit)
        {
        }

        public ClauseCodeViewModel.ClauseCodeResultContainer SiteVisitClauseCodeResult { get; set; }
    }

}
