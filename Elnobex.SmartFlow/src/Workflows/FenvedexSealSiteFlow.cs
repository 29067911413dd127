namespace Elnobex.SmartFlow.Workflows
{
    /// <summary>
    /// The step ids match FenvedexSiteFlow's, so the same id strings name the same steps in both
    /// flows.
    /// </summary>
    public class FenvedexSealSiteFlow : SiteFlow
    {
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
