/*
 * Wraps a failed HTTP response exception as the inner cause, with a message naming the driver
 * whose journey logon was refused.
 */
using System;
using System.Runtime.Serialization;
using Elnobex.SmartFlow.Communications.Http;

namespace Elnobex.SmartFlow.Exceptions
{
    /// <summary>
    /// The driver id appears only in the message text and is not kept as a separate property.
    /// </summary>
    [Serializable]
    public class JourneyLogonException : Exception
    {
        public JourneyLogonException(string driverId, UnsuccessfulResponseException exception) : base(
            $"Cannot logon to journey for driver {driverId}", exception)
        {
        }

        protected JourneyLogonException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
