/*
 * Gives callers a distinct exception type to catch. It adds no data beyond the message and inner
 * exception, and offers parameterless, message-only, message-with-cause and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class DetailStatusCalculatorException : Exception
    {
        public DetailStatusCalculatorException()
        {
        }

        public DetailStatusCalculatorException(string message) : base(message)
        {
        }

        public DetailStatusCalculatorException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DetailStatusCalculatorException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
