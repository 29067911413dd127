/*
 * Turns an IRequestMeta into an HttpRequestMessage, sends it through a client obtained from the
 * provider, and parses the body into the success or unsuccessful type depending on the status
 * code. CreateRequestMessage sets method, URI, content and extra headers; SendRequestAsync then
 * chooses the parser by IsSuccessStatusCode and wraps the result in AppClientResponse. Parsing
 * failures never escape: the matching object is left at its default.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;

namespace Elnobex.RequestMeta.Clients.HttpClient
{
    internal partial class HttpClientWrapper<TSuccessObject, TUnsuccessfulObject> : IHttpClientWrapper<HttpRequestMessage, HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>
    {
        private readonly IAppClientProvider<HttpRequestMessage, HttpResponseMessage> _clientProvider;

        public HttpClientWrapper(IAppClientProvider<HttpRequestMessage, HttpResponseMessage> clientProvider)
        {
            _clientProvider = clientProvider;
        }

        public IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> GetClient()
        {
            return _clientProvider.GetClient();
        }

        public async Task<IAppClientResponse<HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>> SendRequestAsync(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta)
        {
            // A client is fetched from the provider on every send, so the provider decides whether
            // clients are shared or new.
            var client = GetClient();

            var requestMessage = CreateRequestMessage(requestMeta);
            
            var response = await client.SendRequestAsync(requestMessage, requestMeta.AuthType);

            var clientResponse = new AppClientResponse<TSuccessObject, TUnsuccessfulObject> { Response = response };
            // IsSuccessStatusCode covers 200 to 299; for example, a 404 takes the else branch and
            // fills only UnsuccessfulObject.
            if (response.IsSuccessStatusCode)
            {
                try
                {
                    clientResponse.SuccessObject = requestMeta.GetSuccessResponseObject(await response.Content.ReadAsStreamAsync());
                }
                catch (Exception)
                {
                    // Any parse error, including ContentTypeNotSupportedException for a non-Json
                    // ResponseMeta, gives default (null for reference types) instead of throwing;
                    // the raw Response is still returned.
                    clientResponse.SuccessObject = default(TSuccessObject);
                }
            }
            else
            {
                try
                {
                    clientResponse.UnsuccessfulObject = requestMeta.GetUnsuccessfulResponseObject(await response.Content.ReadAsStreamAsync());
                }
                catch (Exception)
                {
                    clientResponse.UnsuccessfulObject = default(TUnsuccessfulObject);
                }
            }

            return clientResponse;
        }

        private HttpRequestMessage CreateRequestMessage(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta)
        {
            var requestMessage = new HttpRequestMessage();
            if (requestMeta.Content != null)
            {
                requestMessage.Content = GetContent(requestMeta);
            }
            requestMessage.Method = requestMeta.Method.ToHttpMethod();
            // new Uri needs an absolute URL, so a relative or null Url throws before anything is
            // sent.
            requestMessage.RequestUri = new Uri(requestMeta.Url);

            // A null or empty header dictionary skips the loop.
            if (requestMeta.AdditionalHeaders == null || !requestMeta.AdditionalHeaders.Any())
            {
                return requestMessage;
            }
 
            foreach (var header in requestMeta.AdditionalHeaders)
            {
                requestMessage.Headers.Add(header.Key, header.Value);
            }

            return requestMessage;
        }
    }
}
