/*
 * Order workflow declaring step IDs for its order details page and acceptance signature.
 */
namespace Elnobex.SmartFlow.Workflows
{
    public class OrderFlow : WorkflowBase
    {
        public static class StepInfo
        {
            public const string OrderDetailsStepId = "OrderDetailsPage";
            public const string OrderAcceptanceSignatureStepId = "AcceptanceSignature";
        }
    }
}
