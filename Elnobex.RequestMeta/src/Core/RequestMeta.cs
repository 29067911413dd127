/*
 * Default request description that parses response bodies with Json.NET. Each parser switches on
 * ResponseMeta.ContentType, not the request's own ContentType, and only Json is handled; any other
 * value throws ContentTypeNotSupportedException. String overloads go through JsonConvert, while
 * stream overloads reuse one JsonSerializer made at construction.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;

namespace Elnobex.RequestMeta.Core
{
    public class RequestMeta<TSuccessObject, TUnsuccessfulObject> : IRequestMeta<TSuccessObject, TUnsuccessfulObject>
    {
        /// <summary>
        /// Built once per instance with default settings and shared by both stream parsers.
        /// </summary>
        private readonly JsonSerializer _jsonSerializer;

        public string Url { get; set; }

        public Method Method { get; set; }

        public HttpContent Content { get; set; }

        public AuthType AuthType { get; set; }

        /// <summary>
        /// Not read by the parsers here; response parsing follows ResponseMeta.ContentType instead.
        /// </summary>
        public ContentType ContentType { get; set; }

        /// <summary>
        /// Must be set before any parser runs; if ResponseMeta is null, each parser throws
        /// NullReferenceException.
        /// </summary>
        public IResponseMeta ResponseMeta { get; set; }
        
        public IDictionary<string, string> AdditionalHeaders { get; set; }

        public RequestMeta()
        {
            _jsonSerializer = JsonSerializer.Create();
        }

        public TSuccessObject GetSuccessResponseObject(string responseContent)
        {
            // Example: ResponseMeta.ContentType set to Xml reaches default and throws, naming Xml
            // in the message.
            switch (ResponseMeta.ContentType)
            {
                case ContentType.Json:
                    return JsonConvert.DeserializeObject<TSuccessObject>(responseContent);
                default:
                    throw new ContentTypeNotSupportedException(ResponseMeta.ContentType, $"GetSuccessResponseObject is not implemented for ContentType: {ResponseMeta.ContentType}");
            }
        }

        public TSuccessObject GetSuccessResponseObject(Stream stream)
        {
            switch (ResponseMeta.ContentType)
            {
                case ContentType.Json:
                    // Disposing the StreamReader also closes the passed stream, so it cannot be
                    // read again afterwards.
                    using (var streamReader = new StreamReader(stream))
                    using (var jsonTextReader = new JsonTextReader(streamReader))
                    {
                        // Reads tokens straight from the stream, so the body is not first copied
                        // into a string.
                        return _jsonSerializer.Deserialize<TSuccessObject>(jsonTextReader);
                    }
                default:
                    throw new ContentTypeNotSupportedException(ResponseMeta.ContentType, $"GetSuccessResponseObject is not implemented for ContentType: {ResponseMeta.ContentType}");
            }
        }

        public TUnsuccessfulObject GetUnsuccessfulResponseObject(string responseContent)
        {
            switch (ResponseMeta.ContentType)
            {
                case ContentType.Json:
                    return JsonConvert.DeserializeObject<TUnsuccessfulObject>(responseContent);
                default:
                    throw new ContentTypeNotSupportedException(ResponseMeta.ContentType, $"GetUnsuccessfulResponseObject is not implemented for ContentType: {ResponseMeta.ContentType}");
            }
        }

        public TUnsuccessfulObject GetUnsuccessfulResponseObject(Stream stream)
        {
            switch (ResponseMeta.ContentType)
            {
                case ContentType.Json:
                    // Same disposal as the success parser: the stream is closed when this returns
                    // or throws.
                    using (var streamReader = new StreamReader(stream))
                    using (var jsonTextReader = new JsonTextReader(streamReader))
                    {
                        return _jsonSerializer.Deserialize<TUnsuccessfulObject>(jsonTextReader);
                    }
                default:
                    throw new ContentTypeNotSupportedException(ResponseMeta.ContentType, $"GetUnsuccessfulResponseObject is not implemented for ContentType: {ResponseMeta.ContentType}");
            }
        }
    }
}
