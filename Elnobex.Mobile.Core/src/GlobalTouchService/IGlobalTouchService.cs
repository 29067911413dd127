/*
 * Adds and removes EventHandler callbacks; unsubscribe with the same handler that was subscribed.
 */
using System;

namespace Elnobex.Mobile.Core.GlobalTouchService
{
    public interface IGlobalTouchService
    {
        void Subscribe(EventHandler handler);
        void Unsubscribe(EventHandler handler);
    }
}
