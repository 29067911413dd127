/*
 * Carries only a message; with no inner-exception constructor, any underlying cause has to be
 * described in the text.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class NotificationException : Exception
    {
        public NotificationException(string message)
            : base(message)
        {
        }

        protected NotificationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
