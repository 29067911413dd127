/*
 * Body formats; Unknown is the zero default and OctetStream aliases BinaryOctetStream.
 */
namespace Elnobex.RequestMeta.Core
{
    public enum ContentType
    {
        Unknown,
        Json,
        Xml,
        Raw,
        BinaryOctetStream,
        OctetStream = BinaryOctetStream
    }
}
