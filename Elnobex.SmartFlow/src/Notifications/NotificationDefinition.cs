/*
 * Describes a notification to show, identified by id and tag. The constructor creates an empty
 * UserInfo so callers can add entries straight away.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Notifications
{
    public class NotificationDefinition
    {
        public int Id { get; set; }

        public string Tag { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public Dictionary<string, string> UserInfo { get; set; }

        public NotificationDefinition()
        {
            UserInfo = new Dictionary<string, string>();
        }
    }
}
