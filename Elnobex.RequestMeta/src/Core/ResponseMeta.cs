/*
 * Plain holder for the response ContentType that the RequestMeta parsers switch on.
 */
namespace Elnobex.RequestMeta.Core
{
    public class ResponseMeta : IResponseMeta
    {
        public ContentType ContentType { get; set; }
    }
}
