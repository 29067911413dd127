using System.Net.Http;
using Elnobex.SmartFlow.Communications.MicroService;
using Xamarin.Forms;

[assembly: Dependency(typeof(NetworkConnection))]

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public class NetworkConnection : INetworkConnection
    {
        public HttpMessageHandler GetHttpMessageHandler()
        {
            return new HttpClientHandler();
        }
    }
}
