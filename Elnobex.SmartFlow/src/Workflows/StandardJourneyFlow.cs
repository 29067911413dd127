/*
 * Declares the step ID constants of the standard journey workflow, built on JourneyFlow.
 */
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.Workflows
{
    public class StandardJourneyFlow : JourneyFlow
    {
        /// <summary>
        /// Step IDs for the site list and details, product info, first-site check and transit,
        /// departure, site groups and completed delivery.
        /// </summary>
        public static class StepIds
        {
            public const string SiteListStepId = "SiteList";
            public const string SiteDetailsStepId = "SiteDetails";
            public const string ProductInfoStepId = "ProductInfo";
            public const string FirstSiteCheck = "FirstSiteCheck";
            public const string InTransitToFirstSiteStepId = "InTransitToFirstSite";
            public const string DepartFirstSiteStepId = "DepartFirstSite";
            public const string SiteGroupStepId = "SiteGroupStep";
            public const string CompletedDeliveryId = "CompletedDelivery";
        }
    }
}
