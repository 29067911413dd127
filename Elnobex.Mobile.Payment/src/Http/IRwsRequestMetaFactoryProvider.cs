/*
 * Builds an IRwsRequestMetaFactory from a base URL and a service URI.
 */
using Elnobex.TMCRWSRequestMeta;

namespace Elnobex.Mobile.Payment.Http
{
    public interface IRwsRequestMetaFactoryProvider
    {
        IRwsRequestMetaFactory CreateRwsRequestMetaFactory(string baseUrl, string svcUri);
    }
}
