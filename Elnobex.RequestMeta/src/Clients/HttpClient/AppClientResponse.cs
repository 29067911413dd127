/*
 * Holds the outcome of one send: the raw HttpResponseMessage plus whichever body object was
 * parsed, success or unsuccessful, the other left default.
 */
using System.Net.Http;
using Elnobex.RequestMeta.Core.Client;

namespace Elnobex.RequestMeta.Clients.HttpClient
{
    public class AppClientResponse<TSuccessObject, TUnsuccessfulObject> : IAppClientResponse<HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>
    {
        public HttpResponseMessage Response { get; set; }

        public TSuccessObject SuccessObject { get; set; }

        public TUnsuccessfulObject UnsuccessfulObject { get; set; }
    }
}
