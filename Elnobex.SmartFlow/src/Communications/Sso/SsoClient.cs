/*
 * Runs single sign-on login and logoff through an ISsoService whose settings come from secure
 * storage for the active system, falling back to the active service connection. After login, the
 * access and refresh tokens are written to secure storage and the caller's callback runs. After
 * logoff they are removed, and then either the login page is shown again or the current workflow
 * step is completed. The service is rebuilt at construction, on a host system change and after a
 * workflow download.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.SSO;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Communications.Sso
{
    public class SsoClient : ISsoClient
    {
        private readonly ICouchbaseDataService _dataService;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly ISecureStorageWrapper _secureStorageWrapper;
        private readonly ViewModelParameter _viewModelParameter;
        
        private ISsoService _ssoService;
        /// <summary>
        /// Set by Login and reused by OnLoggedIn and by a logoff that reloads the login page. It
        /// stays null until a Login action has run on the main thread.
        /// </summary>
        private Func<Task> _loginCallback;
        private PageMenu _pageMenu;

        public SsoClient(ICouchbaseDataService dataService, IHostSystemProvider hostSystemProvider, ISecureStorageWrapper secureStorageWrapper, ViewModelParameter viewModelParameter)
        {
            _dataService = dataService;
            _hostSystemProvider = hostSystemProvider;
            _secureStorageWrapper = secureStorageWrapper;
            _viewModelParameter = viewModelParameter;
            
            CreateNewSsoService();
        }

        /// <summary>
        /// Builds the full configuration on each read, including blocking secure-storage lookups.
        /// SSO counts as enabled only when both redirect URIs are non-empty.
        /// </summary>
        public bool IsSsoEnabled
        {
            get
            {
                var config = GetActiveSsoConfig();

                return config != null && !string.IsNullOrEmpty(config.RedirectUriLoggedIn) &&
                       !string.IsNullOrEmpty(config.RedirectUriLoggedOut);
            }
        }

        public string ElnobexUserId
        {
            // The value of the first "sub" claim of the current tokens, or null when there is no
            // service, no tokens, no claims or no such claim.
            get { return _ssoService?.CurrentTokens?.Claims?.FirstOrDefault(x => x.Type.Equals("sub"))?.Value; }
        }

        public void Login(PageMenu pageMenu, Func<Task> onLoggedIn)
        {
            // The fields are assigned inside the queued action, so they change when it runs on the
            // main thread, not when Login returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                _pageMenu = pageMenu;
                _loginCallback = onLoggedIn;

                await _ssoService.LoginViaWebView(OnLoggedIn, _viewModelParameter, null, _pageMenu);
            });
        }

        public void LogOff(bool loadSsoLoginPage = false)
        {
          Device.BeginInvokeOnMainThread(async () =>
          {
                // Passes the menu from the last Login. OnLoggedOff then either logs in again or
                // completes the workflow step.
                await _ssoService.LogoffViewWebView(() => OnLoggedOff(loadSsoLoginPage), _viewModelParameter, null, _pageMenu);
            });
         }

        private ISsoConfig GetActiveSsoConfig()
        {
            // Without an active system, keys are looked up with an empty system id.
            var activeSystemId = _hostSystemProvider.GetActiveSystem()?.Id ?? string.Empty;
            var serviceConnection = _hostSystemProvider.ActiveServiceConnection;

            var baseUri = GetSecureStorageValue("SsoBaseUri", activeSystemId) ?? serviceConnection.SSOBaseURI;
            var redirectUriLoggedIn = GetSecureStorageValue("SsoRedirectUriLoggedIn", activeSystemId) ??
                                      serviceConnection.SSORedirectURILoggedIn;
            var redirectUriLoggedOut = GetSecureStorageValue("SsoRedirectUriLoggedOut", activeSystemId) ??
                                       serviceConnection.SSORedirectURILoggedOut;
            var clientId = GetSecureStorageValue("SsoClientId", activeSystemId) ?? serviceConnection.SSOClientId;
            var scopes = GetSecureStorageValue("SsoScopes", activeSystemId) ?? serviceConnection.SSOScopes;
            var secret = GetSecureStorageValue("SsoSecret", activeSystemId) ?? serviceConnection.SSOSecret;

            return new SsoConfig(
                baseUri,
                redirectUriLoggedIn,
                redirectUriLoggedOut,
                clientId,
                scopes,
                secret,
                "connect/authorize",
                "connect/token",
                "connect/endsession",
                "logout");
        }

        private string GetSecureStorageValue(string key, string activeSystemId)
        {
            // Blocks on the async read. An empty stored value becomes null so the caller's ??
            // falls back, e.g. a stored "" for SsoScopes yields serviceConnection.SSOScopes.
            var value = _secureStorageWrapper.GetAsync(key, activeSystemId).Result;
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            return null;
        }

        private void OnLoggedIn()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // Tokens are stored before the callback, so code the callback runs can already
                // read them.
                await StoreAuthTokens(_ssoService.CurrentTokens);
                await _loginCallback.Invoke();
            });
        }

        private void OnLoggedOff(bool loadSsoLoginPage = false)
        {
            ISmartflowApp app = IoC.ServiceLocator.Resolve<ISmartflowApp>();

            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                RemoveAuthTokens();
           
                if (loadSsoLoginPage)
                {
                    // Restarts login with the menu and callback kept from the previous Login.
                    Login(_pageMenu, _loginCallback);
                }
                else
                {
                    await app.CurrentWorkflow.CurrentStep.CompleteStep();
                }
            });
        
        }
        
        public void OnHostSystemChanged()
        {
            CreateNewSsoService();
        }

        public void OnWorkflowDownloaded()
        {
            CreateNewSsoService();
        }

        private void CreateNewSsoService()
        {
            var ssoConfig = GetActiveSsoConfig();
            // The token data service is bound to this client's data service. The SSO service is
            // then resolved with it and the fresh config, and replacing _ssoService makes
            // ElnobexUserId and later logins use the new instance.
            var ssoAuthTokensDataService = IoC.ServiceLocator.Resolve<ISsoAuthTokensDataService>("dataService", _dataService);
            
            _ssoService = IoC.ServiceLocator.Resolve<ISsoService>("config", ssoConfig, "ssoAuthTokensDataService", ssoAuthTokensDataService);
        }
        
        private async Task StoreAuthTokens(AuthTokens authTokens)
        {
            await _secureStorageWrapper.SetAsync("MicroServiceAccessToken", authTokens.AccessToken);
            await _secureStorageWrapper.SetAsync("MicroServiceRefreshToken", authTokens.RefreshToken);
        }

        private void RemoveAuthTokens()
        {
            _secureStorageWrapper.Remove("MicroServiceAccessToken");
            _secureStorageWrapper.Remove("MicroServiceRefreshToken");
        }
    }
}
