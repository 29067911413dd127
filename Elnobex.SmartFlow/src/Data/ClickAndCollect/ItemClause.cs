/*
 * Pairs a reason code with the quantity it applies to.
 */
namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class ItemClause
    {
        public ReasonCode ClauseCode { get; set; }

        public double Quantity { get; set; }
    }
}
