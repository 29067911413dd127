/*
 * Exception carrying an optional HTTP status code and a settable Title. It writes both to
 * serialization data and reads them back by the same names, and it appends the status to ToString
 * when one is set.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
namespace Elnobex.SmartFlow.Communications.MicroService
{
    [Serializable]
    public class ApiException : Exception
    {
        public string Title { get; set; }
        public HttpStatusCode? StatusCode { get; }

        public ApiException(string message, HttpStatusCode? statusCode = null) : base(message)
        {
            this.StatusCode = statusCode;
        }

        protected ApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.Title = info.GetString(nameof(Title));
            this.StatusCode = (HttpStatusCode)info.GetUInt32(nameof(StatusCode));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(Title), this.Title);
            info.AddValue(nameof(StatusCode), this.StatusCode);
            base.GetObjectData(info, context);
        }

        public override string ToString()
        {
            // With StatusCode NotFound the text ends with a new indented line "StatusCode:
            // NotFound (404)". Without a status the base text is returned unchanged.
            return !this.StatusCode.HasValue
                ? base.ToString()
                : $"{base.ToString()},{Environment.NewLine}  StatusCode: {this.StatusCode} ({(int)this.StatusCode})";
        }
    }
}
