using System.Net.Http;
using Elnobex.RequestMeta.Core;

namespace Elnobex.RequestMeta.Clients.HttpClient
{
    internal partial class HttpClientWrapper<TSuccessObject, TUnsuccessfulObject>
    {
        /// <summary>
        /// The request body as the meta carries it.
        /// </summary>
        private static HttpContent GetContent(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta)
        {
            return requestMeta.Content;
        }
    }
}
