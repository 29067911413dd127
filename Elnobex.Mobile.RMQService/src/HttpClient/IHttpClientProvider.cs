/*
 * Supplies an IHttpClientWrapper for making HTTP requests.
 */
namespace Elnobex.Mobile.RMQService.HttpClient
{
    public interface IHttpClientProvider
    {
        IHttpClientWrapper GetHttpClient();
    }
}
