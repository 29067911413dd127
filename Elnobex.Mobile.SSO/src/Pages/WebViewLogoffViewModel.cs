/*
 * Signs out by loading the provider's end-session URL in the web view, passing the current
 * identity token and a post-logout redirect URI. A loaded page whose URL starts with LogoutUrl, or
 * contains "logout" in any letter case, counts as signed out. That triggers the listener and then
 * ClearUp. The first load failure retries automatically, and any later failure shows retry mode.
 */
using System;
using System.Collections.Generic;
using IdentityModel.Client;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.SSO.Resources;
using Xamarin.Forms;

namespace Elnobex.Mobile.SSO.Pages
{
  internal class WebViewLogoffViewModel : WebViewViewModelBase
  {
    private readonly ILogoutListener _logoutListener;
    /// <summary>
    /// This flag is never reset, so only the first failure across the view model's lifetime retries
    /// automatically, including failures after a manual retry.
    /// </summary>
    private bool _autoRetryAttempted;

    public WebViewLogoffViewModel(ViewModelParameter parms, ISsoService ssoService, WebView webView, ILogoutListener logoutListener)
      : base(parms, ssoService, webView, logoutListener, Strings.Logout)
    {
      _logoutListener = logoutListener;
      OnRetryCommand = new Command(StartLogoff);
    }

    public override void StartFlow()
    {
      StartLogoff();
    }

    private void StartLogoff()
    {
      SetViewMode(ViewModeBusy);

      var request = new RequestUrl(SsoConfig.EndSessionUrl);
      // This expects SsoService.CurrentTokens to hold the tokens from the login.
      var values = new Dictionary<string, string>
      {
        {"id_token_hint", SsoService.CurrentTokens.IdentityToken},
        {"post_logout_redirect_uri", SsoConfig.RedirectUriLoggedOut}
      };

      // Create appends the values as a query string, giving something like
      // EndSessionUrl?id_token_hint=...&post_logout_redirect_uri=....
      string logoutUrl = request.Create(values);

      WebView.Source = logoutUrl;
    }

    protected override void WebViewOnNavigating(object sender, WebNavigatingEventArgs webNavigatingEventArgs)
    {
      // There's nothing to do here, we're logging out, let's just wait till the web view shows the post logout redirect URI
    }

    protected override void WebViewOnSuccess(string url)
    {
      // The logout URL may not be reached yet, so any URL mentioning a logout counts as well
      if (url.StartsWith(SsoConfig.LogoutUrl) || url.ToLowerInvariant().Contains("logout"))
      {
        // This can run again if several matching pages finish loading.
        OnSuccessfullyLoggedOut();
      }
    }

    protected override void WebViewOnFailed(string url)
    {
      // The first failure calls StartLogoff once more, and the second failure lets the user retry
      // manually.
      if (!_autoRetryAttempted)
      {
        _autoRetryAttempted = true;
        StartLogoff();
      }
      else
      {
        SetRetryMode(Strings.FailedToConnectToLoginService, Strings.ConnectionToTheLoginServiceFailed);
      }
    }

    private void OnSuccessfullyLoggedOut()
    {
      _logoutListener.OnLoggedOut();
      ClearUp();
    }
  }
}
