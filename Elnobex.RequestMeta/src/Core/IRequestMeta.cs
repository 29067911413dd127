/*
 * Describes one HTTP request and how to read its response: URL, method, content, auth and headers
 * go into the request, while ResponseMeta's ContentType steers the string and stream parsers for
 * success and unsuccessful bodies.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace Elnobex.RequestMeta.Core
{
    public interface IRequestMeta<out TSuccessObject, out TUnsuccessfulObject>
    {
        string Url { get; set; }
        Method Method { get; set; }
        HttpContent Content { get; set; }
        AuthType AuthType { get; set; }
        ContentType ContentType { get; set; }
        IResponseMeta ResponseMeta { get; set; }
        TSuccessObject GetSuccessResponseObject(string responseContent);
        TSuccessObject GetSuccessResponseObject(Stream stream);
        TUnsuccessfulObject GetUnsuccessfulResponseObject(string responseContent);
        TUnsuccessfulObject GetUnsuccessfulResponseObject(Stream stream);
        IDictionary<string, string> AdditionalHeaders { get; set; }
    }
}
