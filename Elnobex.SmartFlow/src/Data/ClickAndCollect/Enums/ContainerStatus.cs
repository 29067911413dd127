/*
 * Click and collect container states with explicit values 0 to 3.
 */
namespace Elnobex.SmartFlow.Data.ClickAndCollect.Enums
{
    public enum ContainerStatus
    {
        Ready = 0,
        Picked = 1,
        Missing = 2,
        NeedsAgeCheck = 3
    }
}
