/*
 * Holds a description and the quantity planned for it.
 */
namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class RestrictedItem
    {
        public string Description { get; set; }

        public double PlannedQuantity { get; set; }
    }
}
