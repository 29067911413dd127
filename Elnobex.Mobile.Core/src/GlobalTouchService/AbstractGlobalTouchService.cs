using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.GlobalTouchService
{
    /// <summary>
    /// Provides a cross-platform means of subscribing to global touch events. The service implementations are platform specific, 
    /// since the global event handling is also platform specific, and are accessible via an IoC container.
    /// </summary>
    /// <typeparam name="T">Type representing the native platform global touch event type, for example: <see cref="Android.Views.MotionEvent"/> or <see cref="Foundation.NSSet"/>.</typeparam>
    public abstract class AbstractGlobalTouchService<T> : IGlobalTouchService
    {
        protected abstract void OnNativeGlobalTouchEvent(T ev);

        /// <summary>
        /// Multicast delegate: subscribing the same handler twice makes it run twice, and each
        /// Unsubscribe removes one copy.
        /// </summary>
        protected EventHandler GlobalTouchHandler { get; set; }

        public void Subscribe(EventHandler handler)
        {
            GlobalTouchHandler += handler;
        }

        public void Unsubscribe(EventHandler handler)
        {
            GlobalTouchHandler -= handler;
        }

        protected void Invoke(GlobalTouchEvent globalTouchEvent)
        {
            // The sender is always null, and the args carry the GlobalTouchEvent rather than the
            // native type T. Nothing happens while no handler is subscribed.
            GlobalTouchHandler?.Invoke(null, new TouchEventArgs<GlobalTouchEvent>(globalTouchEvent));
        }
    }
}
