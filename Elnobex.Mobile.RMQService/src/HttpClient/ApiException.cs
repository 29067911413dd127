/*
 * Exception for API failures that may carry an HTTP status code; when it does, ToString appends
 * the code by name and number, e.g. "StatusCode: NotFound (404)".
 */
using System;
using System.Net;

namespace Elnobex.Mobile.RMQService.HttpClient
{
    [Serializable]
    public class ApiException : Exception
    {
        public HttpStatusCode? StatusCode { get; }

        public ApiException(string message, HttpStatusCode? statusCode = null)
            :base(message)
        {
            StatusCode = statusCode;
        }

        public override string ToString()
        {
            if (StatusCode.HasValue)
            {
                return $"{base.ToString()},{Environment.NewLine}  StatusCode: {StatusCode} ({(int) StatusCode.Value})";
            }

            return base.ToString();
        }
    }
}
