/*
 * Provides a plain exception type whose parameterless, message and serialization constructors all
 * forward to Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Elnobex.Mobile.Printing.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class SocketConnectionFailedException : Exception
    {
        public SocketConnectionFailedException()
        {
        }

        public SocketConnectionFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Protected so that only the serialization infrastructure and subclasses call it when
        /// restoring a serialized instance.
        /// </summary>
        protected SocketConnectionFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
