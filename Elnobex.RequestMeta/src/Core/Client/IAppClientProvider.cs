/*
 * Supplies the client wrapper that HttpClientWrapper fetches before every send.
 */
namespace Elnobex.RequestMeta.Core.Client
{
    public interface IAppClientProvider<in THttpRequest, THttpResponse>
    {
        IAppClientWrapper<THttpRequest, THttpResponse> GetClient();
    }
}
