/*
 * Kinds of journey update, with implicit values starting at Replace as 0.
 */
namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public enum JourneyUpdateType
    {
        Replace,
        Delete,
        Reset
    }
}
