/*
 * Kinds of touch event; Unknown is first, so it is the default value.
 */
namespace Elnobex.Mobile.Core.GlobalTouchService
{
    public enum GlobalTouchEventType
    {
        Unknown,
        TouchStarted,
        TouchEnded,
    }
}
