/*
 * Supplies an HttpMessageHandler for building HTTP connections.
 */
using System.Net.Http;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public interface INetworkConnection
    {
        HttpMessageHandler GetHttpMessageHandler();
    }
}
