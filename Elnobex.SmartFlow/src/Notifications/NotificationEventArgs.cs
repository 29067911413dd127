/*
 * Event data for a received notification; UserInfo stays null unless the sender sets it.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Notifications
{
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public Dictionary<string, string> UserInfo { get; set; }
    }
}
