/*
 * Thrown when a Method value cannot be mapped to an HTTP verb, as for Unknown, keeping that value
 * in the Method property.
 */
using System;

namespace Elnobex.RequestMeta.Core
{
    public class MethodNotSupportedException : Exception
    {
        public Method Method { get; }

        public MethodNotSupportedException(Method method, string message) : base(message)
        {
            Method = method;
        }

        public MethodNotSupportedException(Method method, string message, Exception innerException) : base(message, innerException)
        {
            Method = method;
        }
    }
}
