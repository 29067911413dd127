/*
 * Runs an OpenID Connect PKCE login inside an embedded web view using IdentityModel's OidcClient.
 * StartLogin builds the client, prepares an authorize request and loads its start URL. When the
 * web view navigates to the logged-in redirect URI, OnSuccessfulLogin passes that URL and the
 * stored state to ProcessResponseAsync. It then hands the resulting tokens to the login listener.
 * Every failure switches to retry mode, whose command reruns StartLogin from scratch, so the
 * client and state must be set before the redirect is processed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.SSO.Resources;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.Mobile.SSO.Pages
{
  internal class WebViewLoginPkceViewModel : WebViewViewModelBase
  {
    private readonly ILoginListener _loginListener;
    /// <summary>
    /// The client and the state below come from the same StartLogin run, and ProcessResponseAsync
    /// needs that exact state to validate the response and redeem the code.
    /// </summary>
    private OidcClient _client;
    private AuthorizeState _state;

    public WebViewLoginPkceViewModel(ViewModelParameter parms, ISsoService ssoService, WebView webView, ILoginListener loginListener)
      : base(parms, ssoService, webView, loginListener, Strings.Login)
    {
      _loginListener = loginListener;
      // Retrying builds a new client and a new state rather than reusing the failed ones.
      OnRetryCommand = new Command(async () => await StartLogin());

      // The page stays in busy mode until WebViewOnSuccess reveals the web view.
      SetViewMode(ViewModeBusy);
    }

    public override void StartFlow()
    {
      // noinspection CSharpAsyncMethodNameStyle
      StartLogin();
    }
    
    private async Task StartLogin()
    {
      SetViewMode(ViewModeBusy);

      try
      {
        var options = await Task.Run(() => new OidcClientOptions
        {
          Authority = SsoConfig.IdentityServerBaseUrl,
          ClientId = SsoConfig.ClientId,
          ClientSecret = SsoConfig.Secret,
          Scope = SsoConfig.Scopes,
          RedirectUri = SsoConfig.RedirectUriLoggedIn
        });

        _client = new OidcClient(options);

        // The standard prompt=login parameter asks the provider to request credentials again
        // instead of silently reusing an existing session.
        _state = await _client.PrepareLoginAsync(new Dictionary<string, string> { { "prompt", "login" } });

        // Assigning the start URL makes the web view navigate to the provider's authorize page.
        WebView.Source = _state.StartUrl;
      }
      catch (System.Net.Http.HttpRequestException httpReqEx)
      {
        // The more specific catches must stay ahead of the general Exception catch, or they would
        // never be reached.
        Logger.LogException(LogLevel.Error, httpReqEx);

        SetRetryMode(Strings.FailedToConnectToLoginService, Strings.PleaseMakeSureYouHaveAnActiveDataConnection);
      }
      catch (InvalidOperationException invalidOperationException)
      {
        Logger.LogException(LogLevel.Error, invalidOperationException);

        SetRetryMode(Strings.FailedToConnectToLoginService, Strings.InvalidIdentityProviderMessage);
      }
      catch (Exception exp)
      {
        Logger.LogException(LogLevel.Error, exp);

        SetRetryMode(Strings.FailedToConnectToLoginService, Strings.UnexpectedError);
      }
    }

    protected override void WebViewOnNavigating(object sender, WebNavigatingEventArgs webNavigatingEventArgs)
    {
      // A prefix match catches the redirect with any query, such as the redirect URI followed by
      // ?code=...&state=....
      if (webNavigatingEventArgs.Url.StartsWith(SsoConfig.RedirectUriLoggedIn))
      {
        // noinspection CSharpAsyncMethodNameStyle
        OnSuccessfulLogin(webNavigatingEventArgs.Url);
      }
    }

    protected override void WebViewOnSuccess(string url)
    {
      // Loading the redirect URI itself keeps the busy view showing while the tokens are being
      // processed.
      if (!url.StartsWith(SsoConfig.RedirectUriLoggedIn))
      {
        SetViewMode(ViewModeWebView);
      }
    }

    private async Task OnSuccessfulLogin(string uri)
    {
      SetViewMode(ViewModeBusy);
      try
      {
        // Failed page loads are ignored during the token exchange, and the flag is reset on both
        // the success path and the exception path.
        IgnoreFailedUrls = true;
        LoginResult result = await _client.ProcessResponseAsync(uri, _state);
        IgnoreFailedUrls = false;

        if (!result.IsError)
        {
          var authTokens = AuthTokens.Create(result);
          _loginListener.OnLoggedIn(authTokens);

          // ClearUp runs only after the listener has received the tokens.
          ClearUp();
        }
        else
        {
          // A protocol error from the provider is shown with its error text inserted into the
          // message.
          SetRetryMode(Strings.LoginFailed,
            string.Format(Strings.ErrorMessage, result.Error));
        }
      }
      catch (Exception exception)
      {
        IgnoreFailedUrls = false;
        Logger.LogException(LogLevel.Error, exception);

        SetRetryMode(Strings.FailedToConnectToLoginService, Strings.PleaseMakeSureYouHaveAnActiveDataConnection);
      }
    }

    protected override void WebViewOnFailed(string url)
    {
      // Failures of the redirect URI are skipped because OnSuccessfulLogin already handles that
      // URL.
      if (!string.IsNullOrEmpty(url) && url.StartsWith(SsoConfig.RedirectUriLoggedIn))
      {
        return;
      }

      // Non-http URLs are skipped, while a null or empty URL still falls through to the base
      // handler.
      if (!string.IsNullOrEmpty(url) && !url.StartsWith("http"))
      {
        return;
      }

      base.WebViewOnFailed(url);
    }
  }
}
