/*
 * Thrown when a body parser meets a ContentType it cannot handle, keeping that value in the
 * ContentType property alongside the message.
 */
using System;

namespace Elnobex.RequestMeta.Core
{
    public class ContentTypeNotSupportedException : Exception
    {
        public ContentType ContentType { get; }

        public ContentTypeNotSupportedException(ContentType contentType, string message) : base(message)
        {
            ContentType = contentType;
        }

        public ContentTypeNotSupportedException(ContentType contentType, string message, Exception innerException) : base(message, innerException)
        {
            ContentType = contentType;
        }
    }
}
