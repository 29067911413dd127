/*
 * Order states with explicit values 0 to 7; Unknown is int.MaxValue, so it stays clear of every
 * named state.
 */
namespace Elnobex.SmartFlow.Data.ClickAndCollect.Enums
{
    public enum OrderStatus
    {
        New = 0,
        InProgress = 1,
        Completed = 2,
        Cancelled = 3,        
        CollectionRequest = 4,
        CollectionRequestEscalated = 5,
        PickingStarted = 6,
        CollectionReady = 7,
        Unknown = int.MaxValue
    }
}
