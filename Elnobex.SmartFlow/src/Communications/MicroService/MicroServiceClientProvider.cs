/*
 * Builds and holds the authenticated client that microservice calls go through. The constructor
 * stores its collaborators and then calls UpdateClient, so GetClient already has a wrapper to
 * return straight after construction. UpdateClient reads the active service connection from the
 * host system provider and builds a token client that posts to that connection's SSO token
 * endpoint through the network connection's message handler. It wraps that token client, the
 * shared HTTP wrapper and the connection's SSO scopes in a MicroServiceClientWrapper. GetClient
 * and GetHttpClient both hand out that one cached wrapper, the second under the RMQ service HTTP
 * client interface.
 */
namespace Elnobex.SmartFlow.Communications.MicroService
{
    using Http;
    using IdentityModel.Client;
    using Elnobex.Mobile.Core.Helpers;
    using Elnobex.Mobile.RMQService;
    using Elnobex.RequestMeta.Core.Client;
    using Elnobex.SmartFlow.Helpers;
    using Sso;
    using System.Net.Http;

    public class MicroServiceClientProvider : IMicroServiceClientProvider, IAppClientProvider<HttpRequestMessage, HttpResponseMessage>, Mobile.RMQService.HttpClient.IHttpClientProvider
    {
        private readonly IHttpClientWrapper _httpClientWrapper;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly INetworkConnection _networkConnection;
        private readonly ISsoClient _ssoClient;
        private readonly ISecureStorageWrapper _secureStorageWrapper;
        private readonly ISmartflowApp _app;
        private readonly IAppInsightHelper _appInsightHelper;
        /// <summary>
        /// Not readonly because UpdateClient replaces it; anyone still holding an earlier wrapper
        /// keeps using the settings it was built with.
        /// </summary>
        private IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> _appClientWrapper;

        public MicroServiceClientProvider(IHttpClientWrapper httpClientWrapper,
            INetworkConnection networkConnection,
            IHostSystemProvider hostSystemProvider,
            ISsoClient ssoClient,
            ISecureStorageWrapper secureStorageWrapper,
            ISmartflowApp app,
            IAppInsightHelper appInsightHelper)
        {
            _httpClientWrapper = httpClientWrapper;
            _networkConnection = networkConnection;
            _hostSystemProvider = hostSystemProvider;
            _ssoClient = ssoClient;
            _secureStorageWrapper = secureStorageWrapper;
            _app = app;
            _appInsightHelper = appInsightHelper;
            // Runs after all fields are assigned, because UpdateClient reads the host system
            // provider, network connection and the other collaborators.
            UpdateClient();
        }

        public IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> GetClient()
        {
            return _appClientWrapper;
        }

        public void UpdateClient()
        {
            // Cleared first, so if reading the connection or building the token client throws, the
            // provider holds no client rather than one for the previous connection.
            _appClientWrapper = null;
            var serviceConnection = _hostSystemProvider.ActiveServiceConnection;
            // The token address is the connection's SSO base URI with /connect/token appended as
            // is, with no trimming of the base.
            var ssoUrl = $"{serviceConnection.SSOBaseURI}/connect/token";
            var httpMessageHandler = _networkConnection.GetHttpMessageHandler();
            var tokenClientWrapper = new TokenClientWrapper(new TokenClient(new HttpClient(httpMessageHandler), new TokenClientOptions { Address = ssoUrl, ClientId = serviceConnection.SSOClientId, ClientSecret = serviceConnection.SSOSecret }));

            _appClientWrapper = new MicroServiceClientWrapper(_httpClientWrapper, tokenClientWrapper, _ssoClient, serviceConnection.SSOScopes, _secureStorageWrapper, _app, _appInsightHelper);
        }

        public Mobile.RMQService.HttpClient.IHttpClientWrapper GetHttpClient()
        {
            // The same instance GetClient returns; the direct cast throws InvalidCastException if
            // the wrapper does not implement this interface, and yields null if the field is null.
            return (Mobile.RMQService.HttpClient.IHttpClientWrapper)_appClientWrapper;
        }
    }

    
}
