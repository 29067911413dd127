using System;

namespace Elnobex.Mobile.Core.GlobalTouchService
{
    /// <summary>
    /// Represents touch event arguments. <see cref="EventData"/> is a platform specific type, for example: <see cref="Android.Views.MotionEvent"/> or <see cref="Foundation.NSSet"/>.
    /// </summary>
    public class TouchEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Set only by the constructor. AbstractGlobalTouchService passes a GlobalTouchEvent here.
        /// </summary>
        public T EventData { get; private set; }

        public TouchEventArgs(T eventData)
        {
            EventData = eventData;
        }
    }
}
