/*
 * Gives callers a separately catchable exception type. It carries only a message and an optional
 * inner cause, and it has a protected constructor that rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class DetailSummaryViewModelBuilderException : Exception
    {
        public DetailSummaryViewModelBuilderException()
        {
        }

        public DetailSummaryViewModelBuilderException(string message) : base(message)
        {
        }

        public DetailSummaryViewModelBuilderException(string message, Exception inner) : base(message, inner)
        {
        }

        protected DetailSummaryViewModelBuilderException(SerializationInfo info, StreamingContext context) : base(info,
            context)
        {
        }
    }
}
