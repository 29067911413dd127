/*
 * Gives callers an exception type of its own, with no data beyond the standard message and inner
 * exception. Its constructors cover the no-argument, message and message-plus-cause cases and
 * deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class GroupedDetailListViewModelBuilderException : Exception
    {
        public GroupedDetailListViewModelBuilderException()
        {
        }

        public GroupedDetailListViewModelBuilderException(string message) : base(message)
        {
        }

        public GroupedDetailListViewModelBuilderException(string message, Exception inner) : base(message, inner)
        {
        }

        protected GroupedDetailListViewModelBuilderException(SerializationInfo info, StreamingContext context) : base(
            info, context)
        {
        }
    }
}
