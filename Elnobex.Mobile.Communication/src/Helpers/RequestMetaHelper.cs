/*
 * Builds request descriptors for JSON HTTP calls. Both overloads fill a RequestMeta with the
 * caller's URL and method, a Json content type, default authentication, and a ResponseMeta that
 * also expects Json. The second overload also attaches a request body.
 */
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.RequestMeta.Core;
using System.Net.Http;

namespace Elnobex.Mobile.Communication.Helpers
{
    public class RequestMetaHelper : IRequestMetaHelper
    {
        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, Method method)
        {

            return new RequestMeta<TSuccessObject, TUnsuccessfulObject>
            {

                Url = url,

                ContentType = ContentType.Json,

                AuthType = AuthType.DefaultAuth,

                Method = method,

                ResponseMeta = new ResponseMeta
                {
                    ContentType = ContentType.Json

                }

            };
        }

        /// <summary>
        /// This matches the overload above except that Content is set, so a change to the shared
        /// defaults has to be made in both places to keep them the same.
        /// </summary>
        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, Method method, HttpContent content)
        {

            return new RequestMeta<TSuccessObject, TUnsuccessfulObject>
            {
                Content = content,
                Url = url,

                ContentType = ContentType.Json,

                AuthType = AuthType.DefaultAuth,

                Method = method,

                ResponseMeta = new ResponseMeta
                {
                    ContentType = ContentType.Json

                }

            };
        }
    }
}
