/*
 * Stored notification record: a type and a target used for matching, a critical flag, and two
 * behaviour enums kept as integers. The constructor gives each new instance a fresh GUID string as
 * its Id.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using System;

namespace Elnobex.Mobile.Core.Notifications
{
    public class Notification : EntityBase<Notification>
    {
        public Notification()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string NotificationType { get; set; }
        public string NotificationTarget { get; set; }
        public bool IsCritical { get; set; }

        public NotificationDuplicateBehaviour DuplicateBehavior
        {
            // The enum views have no storage of their own. Setting ReplaceExisting writes its
            // integer into DuplicateBehaviourId, and any stored integer is cast back without a
            // check.
            get { return (NotificationDuplicateBehaviour)DuplicateBehaviourId; }
            set { DuplicateBehaviourId = (int)value; }
        }

        public int DuplicateBehaviourId { get; set; }

        public NotificationActionBehaviour ActionBehavior
        {
            get { return (NotificationActionBehaviour)ActionBehaviourId; }
            set { ActionBehaviourId = (int)value; }
        }

        public int ActionBehaviourId { get; set; }
    }
}
