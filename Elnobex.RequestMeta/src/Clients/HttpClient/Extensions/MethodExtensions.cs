/*
 * Maps the library's own Method enum onto System.Net.Http.HttpMethod for building request
 * messages.
 */
using System.Net.Http;
using Elnobex.RequestMeta.Core;

namespace Elnobex.RequestMeta.Clients.HttpClient.Extensions
{
    public static class MethodExtensions
    {
        public static HttpMethod ToHttpMethod(this Method method)
        {
            switch (method)
            {
                case Method.Get:
                    return HttpMethod.Get;
                case Method.Post:
                    return HttpMethod.Post;
                case Method.Put:
                    return HttpMethod.Put;
                case Method.Delete:
                    return HttpMethod.Delete;
                default:
                    // Unknown, the enum's zero default, lands here, so a request description whose
                    // Method was never set fails when its message is built.
                    throw new MethodNotSupportedException(method, $"ToHttpMethod() failed as Method: {method} is not supported");
            }
        }
    }
}
