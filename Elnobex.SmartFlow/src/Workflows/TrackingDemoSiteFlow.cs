/*
 * Site workflow variant that reuses SiteFlow's state and declares its own step IDs.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;

namespace Elnobex.SmartFlow.Workflows
{
    public class TrackingDemoSiteFlow : SiteFlow
    {
        /// <summary>
        /// Four values equal SiteFlow's constants; ConfirmDelivery is the only added step.
        /// </summary>
        public static class StepIds
        {
            public const string InTransitStepId = "InTransitStep";
            public const string ClauseSiteStepId = "ClauseSite";
            public const string ConsignmentListStepId = "ConsignmentList";
            public const string ConfirmDeliveryStepId = "ConfirmDelivery";
            public const string DepartSiteStepId = "DepartSite";
        }
    }
}
