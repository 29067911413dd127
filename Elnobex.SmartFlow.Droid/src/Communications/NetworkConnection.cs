/*
 * Registered with the Xamarin.Forms dependency service, so shared code resolving
 * INetworkConnection gets a message handler for its HTTP clients.
 */
using System.Net.Http;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Droid.Communications;
using Xamarin.Android.Net;
using Xamarin.Forms;

[assembly: Dependency(typeof(NetworkConnection))]

namespace Elnobex.SmartFlow.Droid.Communications
{
    /// <summary>
    /// HTTP clients go over Android's own network stack.
    /// </summary>
    public class NetworkConnection : INetworkConnection
    {
        public HttpMessageHandler GetHttpMessageHandler()
        {
            // Each call builds a new handler, so separate callers never share one.
            return new AndroidClientHandler();
        }
    }
}
