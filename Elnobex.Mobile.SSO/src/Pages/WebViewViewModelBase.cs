/*
 * Base for view models that run a login or logout flow inside a Xamarin.Forms WebView. The
 * constructor hooks the web view's Navigating and Navigated events. Subclasses supply StartFlow
 * and the Navigating handler, and Navigated results go to overridable handlers, where failure,
 * timeout or cancellation switch to a retry screen with localized texts. SetViewMode shows only
 * one of the busy indicator, the retry view and the web view at a time, and a back press detaches
 * the handlers and hands control to the listener.
 */
using System;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.SSO.Resources;
using Xamarin.Forms;

namespace Elnobex.Mobile.SSO.Pages
{
    internal abstract class WebViewViewModelBase : ViewModelBase
    {
        /// <summary>
        /// These are the modes SetViewMode accepts; any other int throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal const int ViewModeBusy = 1;
        internal const int ViewModeWebView = 2;
        internal const int ViewModeRetry = 3;

        protected readonly ISsoService SsoService;
        protected readonly WebView WebView;

        private readonly IWebViewListener _webViewListener;
        private ICommand _onRetryCommand;
        private bool _isRetryViewVisible;
        private string _retryMessage;
        private string _retryErrorMessage;
        private string _retryButtonText;
        /// <summary>
        /// When true, a Failure result leaves the view as it is instead of showing the retry
        /// screen. Timeouts and cancellations still show it.
        /// </summary>
        protected bool IgnoreFailedUrls;

        protected ISsoConfig SsoConfig => SsoService.Config;

        protected WebViewViewModelBase(ViewModelParameter parms, ISsoService ssoService,
            WebView webView, IWebViewListener webViewListener, string title) : base(parms)
        {
            SsoService = ssoService;
            WebView = webView;
            _webViewListener = webViewListener;
            Title = title;

            // The handlers stay attached until ClearUp removes them, and while attached the web
            // view holds a reference to this view model through them.
            WebView.Navigating += WebViewOnNavigating;
            WebView.Navigated += WebViewOnNavigated;
        }

        public ICommand OnRetryCommand
        {
            get => _onRetryCommand;
            set => base.SetProperty(ref _onRetryCommand, value, false, "OnRetryCommand");
        }

        public bool IsRetryViewVisible
        {
            get => _isRetryViewVisible;
            set => base.SetProperty(ref _isRetryViewVisible, value, false, "IsRetryViewVisible");
        }

        public string RetryMessage
        {
            get => _retryMessage;
            set => base.SetProperty(ref _retryMessage, value, false, "RetryMessage");
        }

        public string RetryErrorMessage
        {
            get => _retryErrorMessage;
            set => base.SetProperty(ref _retryErrorMessage, value, false, "RetryErrorMessage");
        }

        public string RetryButtonText
        {
            get => _retryButtonText;
            set => base.SetProperty(ref _retryButtonText, value, false, "RetryButtonText");
        }

        public abstract void StartFlow();

        /// <summary>
        /// Each mode sets all three flags, so the result never depends on which mode was active
        /// before.
        /// </summary>
        public void SetViewMode(int viewMode)
        {
            switch (viewMode)
            {
                case ViewModeBusy:
                    IsBusy = true;
                    IsRetryViewVisible = false;
                    WebView.IsVisible = false;
                    return;
                case ViewModeRetry:
                    IsBusy = false;
                    IsRetryViewVisible = true;
                    WebView.IsVisible = false;
                    return;
                case ViewModeWebView:
                    IsBusy = false;
                    IsRetryViewVisible = false;
                    WebView.IsVisible = true;
                    return;
                default:
                    throw new ArgumentOutOfRangeException($"SetViewMode() called with invalid argument, viewMode: {viewMode}");
            }
        }

        /// <summary>
        /// All three texts are set before the mode switch, so the retry view already shows them
        /// when it becomes visible.
        /// </summary>
        protected void SetRetryMode(string message, string errorMessage, string retryButtonText)
        {
            RetryMessage = message;
            RetryErrorMessage = errorMessage;
            RetryButtonText = retryButtonText;
            SetViewMode(ViewModeRetry);
        }

        /// <summary>
        /// Falls back to the localized Retry label for the button.
        /// </summary>
        protected void SetRetryMode(string message, string errorMessage)
        {
            SetRetryMode(message, errorMessage, Strings.Retry);
        }

        protected abstract void WebViewOnNavigating(object sender, WebNavigatingEventArgs webNavigatingEventArgs);

        /// <summary>
        /// Sends each result to one handler. A result outside these four cases does nothing.
        /// </summary>
        protected virtual void WebViewOnNavigated(object sender, WebNavigatedEventArgs webNavigatedEventArgs)
        {
            switch (webNavigatedEventArgs.Result)
            {
                case WebNavigationResult.Success:
                    WebViewOnSuccess(webNavigatedEventArgs.Url);
                    break;
                case WebNavigationResult.Failure:
                    WebViewOnFailed(webNavigatedEventArgs.Url);
                    break;
                case WebNavigationResult.Timeout:
                    WebViewOnTimedOut(webNavigatedEventArgs.Url);
                    break;
                case WebNavigationResult.Cancel:
                    WebViewOnCancelled(webNavigatedEventArgs.Url);
                    break;
            }
        }

        /// <summary>
        /// Does nothing by default, so a successful load leaves the current view mode unchanged
        /// unless a subclass overrides this.
        /// </summary>
        protected virtual void WebViewOnSuccess(string url)
        {
            
        }

        protected virtual void WebViewOnFailed(string url)
        {
            if (!IgnoreFailedUrls)
            {
                SetRetryMode(Strings.FailedToConnectToLoginService, Strings.ConnectionToTheLoginServiceFailed);
            }
        }

        protected virtual void WebViewOnTimedOut(string url)
        {
            SetRetryMode(Strings.FailedToConnectToLoginService, Strings.ConnectionTimedOutMessage);
        }

        protected virtual void WebViewOnCancelled(string url)
        {
            SetRetryMode(Strings.FailedToConnectToLoginService, Strings.ConnectionCancelled);
        }

        /// <summary>
        /// After this runs, later web view navigations no longer reach this view model's handlers.
        /// </summary>
        protected virtual void ClearUp()
        {
            WebView.Navigating -= WebViewOnNavigating;
            WebView.Navigated -= WebViewOnNavigated;
        }

        /// <summary>
        /// Asks the listener on every read; the value is not cached.
        /// </summary>
        public bool CanShowBackButton => _webViewListener.CanShowBackButton();

        /// <summary>
        /// Always returns true, which marks the back press as handled, so leaving the page is up to
        /// the listener.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // The busy mode is set first, so a repeated back press returns early through the
            // IsBusy check. After that the handlers are detached, and only then is the listener
            // told.
            if (IsBusy || !CanShowBackButton) return true;

            SetViewMode(ViewModeBusy);
            ClearUp();
            _webViewListener.OnBackClicked();

            return true;
        }
    }
}
