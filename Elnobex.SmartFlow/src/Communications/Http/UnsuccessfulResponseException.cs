/*
 * An exception that carries an HTTP status code, an optional numeric error code and a message
 * built from both. Two constructors take the bad-request bodies of two different response-object
 * libraries and fill the same fields. The serialization constructor and GetObjectData store and
 * read ErrorCode, HttpStatusCode and the message under matching keys, so the overridden Message
 * survives serialization.
 */
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System;
using System.Net;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Communications.Http
{
    [Serializable()]
    public class UnsuccessfulResponseException : Exception
    {
        public int ErrorCode { get; protected set; }
        public HttpStatusCode HttpStatusCode { get; protected set; }
        /// <summary>
        /// Overrides the base message so the computed text is returned instead of the default one.
        /// </summary>
        public override string Message { get; }

        public UnsuccessfulResponseException() : base()
        {
        }

        public UnsuccessfulResponseException(HttpStatusCode httpStatusCode, Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.BadRequest badRequest = null) : this()
        {
            HttpStatusCode = httpStatusCode;
            var reason = string.Empty;
            if (badRequest != null)
            {
                reason = badRequest.Message;
                ErrorCode = badRequest.Code;
            }

            // For example, 404 with no body gives "HTTP 404 NotFound " with a trailing space,
            // because reason stays empty.
            Message = $"HTTP {(int)httpStatusCode} {httpStatusCode.ToString()} {reason}";
        }

        public UnsuccessfulResponseException(HttpStatusCode httpStatusCode, Elnobex.Mobile.Communication.ResponseObjects.BadRequest badRequest = null) : this()
        {
            HttpStatusCode = httpStatusCode;
            var reason = string.Empty;
            if (badRequest != null)
            {
                reason = badRequest.Message;
                ErrorCode = badRequest.Code;
            }

            Message = $"HTTP {(int)httpStatusCode} {httpStatusCode.ToString()} {reason}";
        }

        protected UnsuccessfulResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ErrorCode = info.GetInt32("ErrorCode");
            HttpStatusCode = (HttpStatusCode)info.GetUInt32("HttpStatusCode");
            // These keys must match the ones written in GetObjectData.
            Message = info.GetString("override_Message");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ErrorCode", ErrorCode);
            info.AddValue("HttpStatusCode", HttpStatusCode);
            info.AddValue("override_Message", Message);
            base.GetObjectData(info, context);
        }
    }
}
