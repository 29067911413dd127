/*
 * Status ordering with implicit values 0 to 4, escalated requests first and New last.
 */
namespace Elnobex.SmartFlow.Data.ClickAndCollect.Enums
{
    public enum PriorityOrderStatus
    {
        CollectionRequestEscalated,
        CollectionRequest,
        PickingStarted,
        CollectionReady,        
        New
    }
}
