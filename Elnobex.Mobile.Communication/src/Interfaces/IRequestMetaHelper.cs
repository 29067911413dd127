/*
 * Declares the two CreateRequest overloads that RequestMetaHelper implements; the second differs
 * only by taking an HttpContent body to send.
 */
using Elnobex.RequestMeta.Core;
using System.Net.Http;

namespace Elnobex.Mobile.Communication.Interfaces
{
    public interface IRequestMetaHelper
    {
        IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, Method method);
        IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, Method method, HttpContent content);
    }
}
