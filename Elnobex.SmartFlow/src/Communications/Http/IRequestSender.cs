/*
 * Sends a typed request description through the given HTTP client provider and returns the raw
 * HttpResponseMessage with typed success or unsuccessful objects; raiseEvent, on by default,
 * governs raising the named event.
 */
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.Mobile.Device;

namespace Elnobex.SmartFlow.Communications.Http
{
    public interface IRequestSender
    {
        Task<IAppClientResponse<HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>> SendRequestAsync<TSuccessObject, TUnsuccessfulObject>(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta, IAppClientProvider<HttpRequestMessage, HttpResponseMessage> appClientProvider, string eventName, bool raiseEvent = true);
    }
}
