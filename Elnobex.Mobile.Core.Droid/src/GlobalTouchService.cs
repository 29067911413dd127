using Android.Views;
using Elnobex.Mobile.Core.GlobalTouchService;
using Xamarin.Forms;

[assembly: Dependency(typeof(Elnobex.Mobile.Core.Droid.GlobalTouchService))]
namespace Elnobex.Mobile.Core.Droid
{
    /// <summary>
    /// Raises the global touch events from the touches the activity dispatches. The activity's
    /// DispatchTouchEvent override hands each MotionEvent to <see cref="OnDispatchTouchEvent"/>.
    /// </summary>
    public class GlobalTouchService : AbstractGlobalTouchService<MotionEvent>
    {
        /// <summary>
        /// Passes the touch to the service the DependencyService hands out, which the IoC container
        /// holds as well.
        /// </summary>
        public static void OnDispatchTouchEvent(MotionEvent ev)
        {
            (DependencyService.Get<IGlobalTouchService>() as GlobalTouchService)?.OnNativeGlobalTouchEvent(ev);
        }

        /// <summary>
        /// A finger going down starts a touch and lifting it ends one; moves and cancels are not raised.
        /// </summary>
        protected override void OnNativeGlobalTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    Invoke(new GlobalTouchEvent(GlobalTouchEventType.TouchStarted, new Point(ev.GetX(), ev.GetY())));
                    break;
                case MotionEventActions.Up:
                    Invoke(new GlobalTouchEvent(GlobalTouchEventType.TouchEnded, new Point(ev.GetX(), ev.GetY())));
                    break;
            }
        }
    }
}
