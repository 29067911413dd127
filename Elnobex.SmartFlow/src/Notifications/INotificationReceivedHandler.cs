/*
 * Declares a handler for the notification received event, and a switch that turns that event on or
 * off.
 */
using System;

namespace Elnobex.SmartFlow.Notifications
{
    public interface INotificationReceivedHandler
    {
        void OnNotificationReceived(object sender, EventArgs e);
        void SetNotificationReceivedEventEnabled(bool enabled);
    }
}
