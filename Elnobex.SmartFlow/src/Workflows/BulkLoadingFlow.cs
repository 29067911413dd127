/*
 * Extends JourneyFlow with tare and gross weights and their tally numbers. Each weight property
 * forwards to the BulkLoadFlowData instance, so that object holds the values. String step ids and
 * integer evaluation codes are also declared.
 */
namespace Elnobex.SmartFlow.Workflows
{
    public class BulkLoadingFlow : JourneyFlow
    {
        /// <summary>
        /// Initialised here so that the forwarding properties below have an object to use from
        /// construction onward.
        /// </summary>
        public BulkLoadingFlowData BulkLoadFlowData { get; set; } = new BulkLoadingFlowData();

        /// <summary>
        /// Reads and writes go straight to BulkLoadFlowData, so assigning a new BulkLoadFlowData
        /// changes what all four properties return.
        /// </summary>
        public string VehicleTareWeight
        {
            get => BulkLoadFlowData.VehicleTareWeight;
            set => BulkLoadFlowData.VehicleTareWeight = value;
        }

        public string VehicleTareWeightTallyNumber
        {
            get => BulkLoadFlowData.VehicleTareWeightTallyNumber;
            set => BulkLoadFlowData.VehicleTareWeightTallyNumber = value;
        }

        public string VehicleGrossWeight
        {
            get => BulkLoadFlowData.VehicleGrossWeight;
            set => BulkLoadFlowData.VehicleGrossWeight = value;
        }

        public string VehicleGrossWeightTallyNumber
        {
            get => BulkLoadFlowData.VehicleGrossWeightTallyNumber;
            set => BulkLoadFlowData.VehicleGrossWeightTallyNumber = value;
        }

        // Steps
        public static class StepIds
        {
            /// <summary>
            /// Identifiers for the loading steps; each string is unique within this class.
            /// </summary>
            public const string SiteListStepId = "SiteList";
            public const string SiteDetailsStepId = "SiteDetails";
            public const string SiteNotes = "SiteNotes";
            public const string ProductInfoStepId = "ProductInfo";
            public const string PreviousGoodsFlow = "PreviousGoods";
            public const string SiloArrival1 = "SiloArrival1";
            public const string SiloArrival2 = "SiloArrival2";
            public const string TareWeight = "TareWeight";
            public const string SeventyFive = "SeventyFive";
            public const string GrossWeight = "GrossWeight";
            public const string Ninety = "Ninety";
            public const string CompletedDeliveryId = "CompleteDelivery";
        }

        // Evaluations
        public const int EvaluationSupervisorPreviousGoodsResult = 1;
        /// <summary>
        /// Evaluation codes are small integers; each value here is distinct from the other.
        /// </summary>
        public const int EvaluationCheckShowSiteNotes = 2;
    }
}
