/*
 * A site-level flow for bulk deliveries that bundles the site data object, the discharge
 * clause-code result and the survey result. All three are created in the parameterless
 * constructor, so none starts null. ReloadData refreshes Data for a given journey and site visit
 * through BulkDeliverySiteFlowData.Initialise. Two DateTime properties record when discharge
 * permission and the survey began.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Data.SmartFlow;
using System;
using Elnobex.SmartFlow.BusinessLogic;

namespace Elnobex.SmartFlow.Workflows
{
    public class BulkDeliverySiteFlow : SiteFlow
    {
        public BulkDeliverySiteFlowData Data { get; set; }

        public BulkDeliverySiteFlow()
        {
            Data = new BulkDeliverySiteFlowData();
            // Created up front so pages can write into the result containers without creating them
            // first.
            DischargeClauseCodeResult = new ClauseCodeViewModel.ClauseCodeResultContainer();
            SurveyResultContainer = new SurveyViewModel.SurveyResultContainer();
        }
        
        public ClauseCodeViewModel.ClauseCodeResultContainer DischargeClauseCodeResult { get; set; }

        public SurveyViewModel.SurveyResultContainer SurveyResultContainer { get; set; }

        public static class StepIds
        {
            public const string InTransitStepId = "InTransit";
            public const string ClauseSiteStepId = "ClauseSite";
            public const string SiteArrivalScan = "SiteArrival";
            public const string AcceptDischarge = "AcceptDischarge";
            public const string DeclineDischarge = "DeclineDischarge";
            public const string AcceptDischargeSignature = "AcceptDischargeSignature";
            public const string ProductCheckScan = "ProductCheck";
            public const string DeliveryTypeStepId = "DeliveryType";
            public const string PartDeliveryStepId = "PartDelivery";
            public const string DischargeCompleteStepId = "DischargeComplete";
            public const string SurveyStepId = "Survey";
            public const string DepartSiteStepId = "DepartSite";
        }

        /// <summary>
        /// Stays at DateTime.MinValue until something sets it, which also holds for
        /// SurveyStartTime.
        /// </summary>
        public DateTime DischargePermissionStartTime { get; set; }

        public DateTime SurveyStartTime { get; set; }

        /// <summary>
        /// Reuses the existing Data object rather than replacing it, so bound views keep their
        /// reference, and any field Initialise does not set keeps its old value.
        /// </summary>
        public override void ReloadData(Journey journey, SiteVisit siteVisit)
        {
            Data.Initialise(journey, siteVisit);
        }
    }
}
