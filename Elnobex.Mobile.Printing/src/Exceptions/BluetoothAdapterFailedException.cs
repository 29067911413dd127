/*
 * Defines a serializable exception that adds no data of its own; every constructor simply passes
 * its arguments on to the base Exception.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Elnobex.Mobile.Printing.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class BluetoothAdapterFailedException : Exception
    {
        public BluetoothAdapterFailedException()
        {
        }

        public BluetoothAdapterFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Used by formatter-based deserialization to rebuild the exception from stored data.
        /// </summary>
        protected BluetoothAdapterFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
