/*
 * Declares a JourneyFlow subtype that adds nothing but an empty constructor and a set of step id
 * constants for the bulk-delivery journey. Code that looks up those steps by id can use the
 * constants instead of repeating the strings.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.BusinessLogic;

namespace Elnobex.SmartFlow.Workflows
{
    public class BulkDeliveryFlow : JourneyFlow
    {
        public BulkDeliveryFlow()
        {
        }

        /// <summary>
        /// Each value must equal the id its step is registered under, since ids are plain strings.
        /// </summary>
        public static class StepIds
        {
            public const string SiteListStepId = "SiteList";
            public const string SiteDetailsStepId = "SiteDetails";
            public const string SiteDestinationInfoStepId = "DestinationInfo";
            public const string ProductInfoStepId = "ProductInfo";
            public const string StartJourneyStepId = "StartJourney";
            public const string SiteGroupStepId = "SiteGroupStep";
            public const string ArriveAtDepotStepId = "ArriveAtDepot";
            public const string CompletedDeliveryId = "CompletedDelivery";
        }
    }
}
