/*
 * Reports a message together with either the HTTP response it got or an exception. Each
 * constructor sets one of the two and leaves the other null.
 */
using System;
using System.Net.Http;

namespace Elnobex.Mobile.RMQService.Core
{
    public class UnexpectedResponseEventArgs
    {
        public IRmqMessage Message { get; }
        public HttpResponseMessage Response { get; }
        public Exception Exception { get; }

        public UnexpectedResponseEventArgs(IRmqMessage rmqMessage, HttpResponseMessage httpResponseMessage)
        {
            Message = rmqMessage;
            Response = httpResponseMessage;
        }

        public UnexpectedResponseEventArgs(IRmqMessage rmqMessage, Exception exception)
        {
            Message = rmqMessage;
            Exception = exception;
        }
    }
}
