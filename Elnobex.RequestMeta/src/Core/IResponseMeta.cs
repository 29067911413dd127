/*
 * Response format that the RequestMeta parsers switch on to pick a deserializer.
 */
namespace Elnobex.RequestMeta.Core
{
    public interface IResponseMeta
    {
        ContentType ContentType { get; set; }
    }
}
