/*
 * HTTP verbs; the uppercase names alias the mixed-case ones with equal values.
 */
namespace Elnobex.RequestMeta.Core
{
    public enum Method
    {
        Unknown,
        Get,
        Put,
        Post,
        Delete,
        GET = Get,
        PUT = Put,
        POST = Post
    }
}
