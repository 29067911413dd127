/*
 * Sends a built request along with the request description's AuthType.
 */
using System.Threading.Tasks;

namespace Elnobex.RequestMeta.Core.Client
{
    public interface IAppClientWrapper<in THttpRequest, THttpResponse>
    {
        Task<THttpResponse> SendRequestAsync(THttpRequest request, AuthType authType);
    }
}
