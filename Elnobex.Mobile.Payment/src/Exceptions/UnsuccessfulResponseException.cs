/*
 * Builds an exception for a failed call. Its message joins the numeric and named HTTP status with
 * the reason taken from an optional BadRequest body.
 */
using System;
using System.Net;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.Mobile.Payment.Exceptions
{
    /// <summary>
    /// Carries the HTTP status and any service error code of a failed back-office call.
    /// </summary>
    public class UnsuccessfulResponseException : Exception
    {
        public int ErrorCode { get; }
        public HttpStatusCode HttpStatusCode { get; }
        public override string Message { get; }

        public UnsuccessfulResponseException(HttpStatusCode httpStatusCode, BadRequest badRequest = null)
        {
            HttpStatusCode = httpStatusCode;
            var reason = string.Empty;
            if (badRequest != null)
            {
                reason = badRequest.Message;
                // Without a BadRequest, ErrorCode stays 0 and the message ends in a space, as in
                // "HTTP 404 NotFound ".
                ErrorCode = badRequest.Code;
            }

            Message = $"HTTP {(int)httpStatusCode} {httpStatusCode} {reason}";
        }
    }
}
