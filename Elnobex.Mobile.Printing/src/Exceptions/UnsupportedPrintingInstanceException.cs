/*
 * Declares an exception type with no fields of its own, so it carries only its message and the
 * base Exception data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Elnobex.Mobile.Printing.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class UnsupportedPrintingInstanceException : Exception
    {
        public UnsupportedPrintingInstanceException()
        {
        }

        public UnsupportedPrintingInstanceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Rebuilds an instance from SerializationInfo during deserialization; a subclass that adds
        /// fields would also have to read them back at this point.
        /// </summary>
        protected UnsupportedPrintingInstanceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
