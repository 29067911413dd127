/*
 * Reuses SiteFlow's behaviour unchanged under its own type; the constructor body is empty, so the
 * flow's steps and setup come entirely from SiteFlow's parameterless constructor, which runs
 * implicitly.
 */
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Workflows
{
    /// <summary>
    /// Adds only step id constants on top of SiteFlow.
    /// </summary>
    public class GistSiteFlow : SiteFlow
    {
        public GistSiteFlow()
        {
        }

        public static class StepIds
        {
            /// <summary>
            /// Only this value ends in "Step"; the four values below do not, so each constant must
            /// be used exactly as written.
            /// </summary>
            public const string InTransitStepId = "InTransitStep";
            public const string ClauseSiteStepId = "ClauseSite";
            public const string ConsignmentListStepId = "ConsignmentList";
            public const string ConfirmDeliveryStepId = "ConfirmDelivery";
            public const string DepartSiteStepId = "DepartSite";
        }
    }
}
