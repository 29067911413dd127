/*
 * Builds request descriptions from one base overload that takes a url and a method. The base sets
 * a JSON request content type, RwsLogon authentication and an expected JSON response. Object
 * bodies go to Serializer for JSON, then are encoded as UTF-8 and wrapped in ByteArrayContent.
 * Byte and stream bodies are wrapped directly. Only the overloads that take a ContentType change
 * the request content type, and none of them changes the response one.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using Elnobex.RequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.TMCRWSRequestMeta.Helpers
{
    class RequestMetaHelper : IRequestMetaHelper
    {
        /// <summary>
        /// One Serializer is reused by both object overloads, so every object body gets the same
        /// naming and date settings.
        /// </summary>
        private readonly Serializer _serializer;

        public RequestMetaHelper()
        {
            _serializer = new Serializer();
        }

        /// <summary>
        /// Every other overload starts here. Content and AdditionalHeaders are not set at this
        /// point.
        /// </summary>
        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, Method method)
        {
            return new RequestMeta<TSuccessObject, TUnsuccessfulObject>
            {
                Url = url,
                ContentType = ContentType.Json,
                AuthType = AuthType.RwsLogon,
                Method = method,
                ResponseMeta = new ResponseMeta
                {
                    ContentType = ContentType.Json
                }
            };
        }

        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, byte[] content, Method method)
        {
            var request = CreateRequest<TSuccessObject, TUnsuccessfulObject>(url, method);

            // ContentType stays Json here. The overload that takes a ContentType is the one that
            // changes it.
            request.Content = new ByteArrayContent(content);

            return request;
        }

        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, string content, Method method)
        {
            // UTF8.GetBytes adds no byte order mark. For example, "é" becomes the two bytes C3 A9.
            var contentInBytes = Encoding.UTF8.GetBytes(content);

            return CreateRequest<TSuccessObject, TUnsuccessfulObject>(url, contentInBytes, method);
        }

        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, object content, Method method)
        {
            // The chain runs object to JSON string (camel-case or attribute names, Microsoft date
            // format), then to UTF-8 bytes, then to ByteArrayContent.
            return CreateRequest<TSuccessObject, TUnsuccessfulObject>(url, _serializer.SerializeObject(content), method);
        }

        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, object content, Method method, IDictionary<string, string> additionalHeaders)
        {
            var request = CreateRequest<TSuccessObject, TUnsuccessfulObject>(url, _serializer.SerializeObject(content), method);
            // Only this overload sets AdditionalHeaders, and it does so after the body overloads
            // have built the request.
            request.AdditionalHeaders = additionalHeaders;
            return request;
        }

        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, byte[] content, Method method, ContentType contentType)
        {
            var request = CreateRequest<TSuccessObject, TUnsuccessfulObject>(url, method);
            // Only the request ContentType changes. ResponseMeta.ContentType stays Json, so the
            // reply is still expected as JSON.
            request.ContentType = contentType;
            request.Content = new ByteArrayContent(content);

            return request;
        }

        public IRequestMeta<TSuccessObject, TUnsuccessfulObject> CreateRequest<TSuccessObject, TUnsuccessfulObject>(string url, Stream content, Method method, ContentType contentType)
        {
            var request = CreateRequest<TSuccessObject, TUnsuccessfulObject>(url, method);
            request.ContentType = contentType;
            // StreamContent reads the stream when the request is sent, not here, so the stream has
            // to stay open and positioned until then.
            request.Content = new StreamContent(content);

            return request;
        }
    }
}
