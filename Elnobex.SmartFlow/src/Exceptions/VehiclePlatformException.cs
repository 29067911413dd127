/*
 * Requires a message, with or without an inner exception. It has no parameterless constructor, and
 * the protected one restores it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class VehiclePlatformException : Exception
    {
        public VehiclePlatformException(string message) : base(message)
        {
        }

        public VehiclePlatformException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected VehiclePlatformException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
