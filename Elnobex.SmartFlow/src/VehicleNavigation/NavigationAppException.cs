/*
 * Exception type that carries a message, optionally wraps a causing exception, and can be rebuilt
 * by serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.VehicleNavigation
{
    [Serializable()]
    public class NavigationAppException : Exception
    {
        public NavigationAppException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Keeps the causing exception as InnerException so its own stack trace stays available.
        /// </summary>
        public NavigationAppException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Serialization uses this constructor to restore the message and inner exception through
        /// the base class.
        /// </summary>
        protected NavigationAppException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
