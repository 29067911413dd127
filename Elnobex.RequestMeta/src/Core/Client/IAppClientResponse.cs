/*
 * Result contract for a send: raw response plus the parsed success or unsuccessful body.
 */
namespace Elnobex.RequestMeta.Core.Client
{
    public interface IAppClientResponse<THttpResponse, TSuccessObject, TUnsuccessfulObject>
    {
        THttpResponse Response { get; set; }
        TSuccessObject SuccessObject { get; set; }
        TUnsuccessfulObject UnsuccessfulObject { get; set; }
    }
}
