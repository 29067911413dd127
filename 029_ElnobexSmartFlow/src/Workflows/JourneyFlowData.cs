using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Workflows
{
    public class JourneyFlowData
    {
        public JourneyFlowData()
        {
        }

        public JourneyFlowData(Journey journey)
        {
            Journey = journey;
        }

        public Journey Journey { get; set; }
    }
}
