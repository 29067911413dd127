using System;
using System.Net.Http;
using System.Threading.Tasks;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Menu;

namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Entry point for the web view login and logout flows, the current tokens and an HTTP client.
    /// </summary>
    public interface ISsoService
    {
        /// <summary>
        /// Login via a WebView. 
        /// Both onLoggedInAction and onBackAction actions need to clear the viewStack/navigate to your new page.
        /// A subscription to the event 
        /// FormsEventAggregator.Instance.Subscribe&lt;MenuEvent&gt;(async (e) => await HandleMenuClick(NavigationEvent.None, e));
        ///  is DEPRECATED and MUST be removed.
        /// </summary>
        /// <param name="onLoggedInAction">Action when a user has logged in successfully</param>
        /// <param name="viewModelParameter">ViewModelParameters that will be available to your login-page</param>
        /// <param name="onBackAction">An Action to complete when the back button is pressed</param>
        /// <param name="pageMenu">Pass in a page menu option for this screen to show.</param>
        /// <returns>Task</returns>
        Task LoginViaWebView(Action onLoggedInAction, ViewModelParameter viewModelParameter,
            Action onBackAction = null, PageMenu pageMenu = null);

        /// <summary>
        /// Logs the user out of this SSO service via a WebView
        /// </summary>
        /// <param name="onLoggedOutAction">Action when the user has logged out successfully</param>
        /// <param name="viewModelParameter">ViewModelParameters that will be available to your login-page</param>
        /// <param name="onBackAction">An Action to complete when the back button is pressed</param>
        /// <param name="pageMenu">Pass in a page menu option for this screen to show.</param>
        /// <returns>true if user has been logged out, false otherwise but an action is always executed</returns>
        Task<bool> LogoffViewWebView(Action onLoggedOutAction, ViewModelParameter viewModelParameter,
            Action onBackAction = null, PageMenu pageMenu = null);

        /// <summary>
        /// The same config that the web view view models read through SsoConfig.
        /// </summary>
        ISsoConfig Config { get; }

        /// <summary>
        /// Settable, so callers can replace the tokens held in memory.
        /// </summary>
        AuthTokens CurrentTokens { get; set; }

        /// <summary>
        /// Returns a client for calling services with the current session.
        /// </summary>
        HttpClient GetHttpClient();

        /// <summary>
        /// Indicates whether the user is currently logged in
        /// </summary>
        bool IsLoggedIn { get; }

        /// <summary>
        /// Subject of user that is loggged in
        /// </summary>
        string UserSubject { get; }

        /// <summary>
        /// Display name of user that is logged in
        /// </summary>
        string UserDisplayName { get; }
    }
}
