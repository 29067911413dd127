/*
 * The default response check accepts only HTTP 200 OK and 202 Accepted. This is the same pair that
 * RmqMessage.IsSuccessful falls back to.
 */
using System.Net;
using System.Net.Http;

namespace Elnobex.Mobile.RMQService.Core
{
    public class RmqResponseMessageValidator : IRmqResponseMessageValidator
    {
        public bool Validate(HttpResponseMessage httpResponseMessage)
        {
            return httpResponseMessage.StatusCode == HttpStatusCode.OK ||
                   httpResponseMessage.StatusCode == HttpStatusCode.Accepted;
        }
    }
}
