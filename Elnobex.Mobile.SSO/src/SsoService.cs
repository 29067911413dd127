/*
 * Runs sign-in and sign-out by pushing a web view page whose view model drives the server flow,
 * then updates the in-memory tokens and their stored copy when the listener reports the outcome.
 * Tokens saved earlier are loaded in the constructor, so login state survives a restart.
 * IsLoggedIn and the claim properties all read from CurrentTokens. GetHttpClient hands out a
 * client that carries the current access token.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.SSO.Pages;
using IdentityModel.Client;

namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Shows the sign-in server's pages in a web view to log in and out, and keeps the tokens of
    /// the signed-in user, stored through the tokens data service so they outlive a restart.
    /// </summary>
    public class SsoService : ISsoService
    {
        private readonly ISsoAuthTokensDataService _ssoAuthTokensDataService;
        private readonly ILogger _logger;

        public SsoService(ISsoConfig config, ISsoAuthTokensDataService ssoAuthTokensDataService, ILogger logger)
        {
            Config = config;
            _ssoAuthTokensDataService = ssoAuthTokensDataService;
            _logger = logger;
            // Null from the data service leaves the service logged out until a login completes.
            CurrentTokens = _ssoAuthTokensDataService.GetAuthTokens();
        }

        public ISsoConfig Config { get; }

        public AuthTokens CurrentTokens { get; set; }

        /// <summary>
        /// Only the presence of tokens is checked, not whether the access token has expired.
        /// </summary>
        public bool IsLoggedIn => CurrentTokens != null;

        public string UserSubject => GetClaimValue("sub");

        public string UserDisplayName => GetClaimValue("name");

        public async Task LoginViaWebView(Action onLoggedInAction, ViewModelParameter viewModelParameter, Action onBackAction = null, PageMenu pageMenu = null)
        {
            _logger.LogMessage(LogLevel.Info, "LoginViaWebView");

            var page = new SsoWebViewPage();
            var listener = new WebViewListener(onBackAction)
            {
                OnLoggedInAction = authTokens =>
                {
                    // The tokens are set in memory and saved before the caller's action runs, so
                    // that action already sees the user as logged in.
                    CurrentTokens = authTokens;
                    _ssoAuthTokensDataService.Save(authTokens);
                    onLoggedInAction?.Invoke();
                }
            };

            await ShowPage(page, new WebViewLoginPkceViewModel(viewModelParameter, this, page.EmbeddedWebView, listener), viewModelParameter, pageMenu);
        }

        public async Task<bool> LogoffViewWebView(Action onLoggedOutAction, ViewModelParameter viewModelParameter, Action onBackAction = null, PageMenu pageMenu = null)
        {
            _logger.LogMessage(LogLevel.Info, $"LogoffViewWebView IsLoggedIn={IsLoggedIn}");

            // There is nothing to sign out of, so the caller's action still runs at once and false
            // tells it that no web view was shown.
            if (!IsLoggedIn)
            {
                onLoggedOutAction?.Invoke();
                return false;
            }

            var page = new SsoWebViewPage();
            var listener = new WebViewListener(onBackAction)
            {
                OnLoggedOutAction = () =>
                {
                    // Both copies of the tokens are dropped before the caller is told, so the
                    // caller sees the user as logged out.
                    CurrentTokens = null;
                    _ssoAuthTokensDataService.ClearState();
                    onLoggedOutAction?.Invoke();
                }
            };

            await ShowPage(page, new WebViewLogoffViewModel(viewModelParameter, this, page.EmbeddedWebView, listener), viewModelParameter, pageMenu);
            return true;
        }

        public HttpClient GetHttpClient()
        {
            var client = new HttpClient();
            client.SetBearerToken(CurrentTokens?.AccessToken);
            return client;
        }

        private static async Task ShowPage(SsoWebViewPage page, WebViewViewModelBase viewModel, ViewModelParameter viewModelParameter, PageMenu pageMenu)
        {
            // The menu and binding context are set before the page is pushed, and the flow starts
            // only once the push has finished, so the web view is on screen when the view model
            // begins.
            viewModel.Menu = pageMenu;
            page.BindingContext = viewModel;
            await viewModelParameter.NavigationService.Push(page);
            viewModel.StartFlow();
        }

        private string GetClaimValue(string type)
        {
            // Gives null when there are no tokens, no claims, or no claim of that type. When there
            // are several, the first one wins.
            return CurrentTokens?.Claims?.FirstOrDefault(x => x.Type == type)?.Value;
        }

        /// <summary>
        /// Passes the web view's outcome back to the caller's actions. The back button shows only
        /// when the caller gave a back action.
        /// </summary>
        private class WebViewListener : ILoginListener, ILogoutListener
        {
            private readonly Action _onBackAction;

            public WebViewListener(Action onBackAction)
            {
                _onBackAction = onBackAction;
            }

            public Action<AuthTokens> OnLoggedInAction { get; set; }

            public Action OnLoggedOutAction { get; set; }

            public void OnLoggedIn(AuthTokens authTokens)
            {
                OnLoggedInAction?.Invoke(authTokens);
            }

            public void OnLoggedOut()
            {
                OnLoggedOutAction?.Invoke();
            }

            public void OnBackClicked()
            {
                _onBackAction?.Invoke();
            }

            public bool CanShowBackButton()
            {
                return _onBackAction != null;
            }
        }
    }
}
