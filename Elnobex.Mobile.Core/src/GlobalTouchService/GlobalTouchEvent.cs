/*
 * Immutable pair of a global touch event type and the point it occurred at, set in the
 * constructor.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.GlobalTouchService
{
    public class GlobalTouchEvent
    {
        public GlobalTouchEvent(GlobalTouchEventType type, Point point)
        {
            Type = type;
            Point = point;
        }

        public Point Point { get; }

        public GlobalTouchEventType Type { get; }
    }
}
