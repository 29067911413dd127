/*
 * Groups the delivery site visit, consignment, detail and product text as plain properties with no
 * change notification.
 */
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Workflows
{
    internal class JourneyInformationFlowData
    {
        public SiteVisit DeliverySiteVisit { get; set; }
        public Consignment DeliveryConsignment { get; set; }
        public Detail DeliveryDetail { get; set; }
        public string ProductInfo { get; set; }
    }
}
