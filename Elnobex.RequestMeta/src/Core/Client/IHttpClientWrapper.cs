/*
 * Internal contract of HttpClientWrapper: get a client from its provider, then send an
 * IRequestMeta and return the parsed response.
 */
using System.Threading.Tasks;

namespace Elnobex.RequestMeta.Core.Client
{
    internal interface IHttpClientWrapper<in THttpRequest, THttpResponse, TSuccessObject, TUnsuccessfulObject>
    {
        IAppClientWrapper<THttpRequest, THttpResponse> GetClient();
        Task<IAppClientResponse<THttpResponse, TSuccessObject, TUnsuccessfulObject>> SendRequestAsync(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta);
    }
}
