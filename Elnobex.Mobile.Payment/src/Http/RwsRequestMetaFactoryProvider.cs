/*
 * Creates a new RwsRequestMetaFactory for the given base URL and service URI on each call.
 */
using Elnobex.TMCRWSRequestMeta;

namespace Elnobex.Mobile.Payment.Http
{
	public class RwsRequestMetaFactoryProvider : IRwsRequestMetaFactoryProvider
	{
		public IRwsRequestMetaFactory CreateRwsRequestMetaFactory(string baseUrl, string svcUri)
		{
			return new RwsRequestMetaFactory(baseUrl, svcUri);
		}
	}
}
