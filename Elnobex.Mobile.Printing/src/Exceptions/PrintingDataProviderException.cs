/*
 * Declares an exception type that holds only the state of Exception itself and is excluded from
 * code coverage measurement.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Elnobex.Mobile.Printing.Exceptions
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class PrintingDataProviderException:Exception
    {
        public PrintingDataProviderException()
        {   
        }

        public PrintingDataProviderException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor: the [Serializable] attribute alone does not let the runtime
        /// recreate an instance without it.
        /// </summary>
        protected PrintingDataProviderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
