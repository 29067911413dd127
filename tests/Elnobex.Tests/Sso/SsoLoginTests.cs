/*
 * Runs the app's SSO login and logoff against a sign-in server started in-process from
 * global::Sso.Map, with a plain HTTP client standing in for the browser. Each test's token store
 * is a Couchbase Lite database in its own temporary directory. InitializeAsync must run before the
 * test: it starts Xamarin.Forms, starts the server on a free loopback port and opens the database.
 * DisposeAsync stops the server, closes the database and deletes the directory. The test builds
 * the SSO service from a container set on the static ServiceLocator, and uses a navigation stub
 * that records pushed pages so Browse can reach the SsoWebViewPage's web view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.Runtime;
using Couchbase.Lite;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.SSO;
using Elnobex.Mobile.SSO.Pages;
using Elnobex.Tests.Tracking;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xunit;

namespace Elnobex.Tests.Sso
{
    public class SsoLoginTests : IAsyncLifetime
    {
        /// <summary>
        /// Records every Push in Pushed and ignores all other navigation. GetCurrentStack returns
        /// that same live list, not a copy.
        /// </summary>
        private class PageNavigation : INavigationService
        {
            public readonly List<Page> Pushed = new List<Page>();
            public void GoBack() { }
            public Task Push(Page page) { Pushed.Add(page); return Task.CompletedTask; }
            public Task Push(Page page, bool animated) => Push(page);
            public Task PushModal(Page page) => Task.CompletedTask;
            public Task PushModal(Page page, bool animated) => Task.CompletedTask;
            public Task PushPopup(PopupPage page) => Task.CompletedTask;
            public Task PushPopup(PopupPage page, bool popPopupOnBackgroundClick) => Task.CompletedTask;
            public Task PopPopup() => Task.CompletedTask;
            public Task Pop() => Task.CompletedTask;
            public Task Pop(int numberOfPages) => Task.CompletedTask;
            public Task PopModal() => Task.CompletedTask;
            public Task PopModal(bool animated) => Task.CompletedTask;
            public Task PopToRoot() => Task.CompletedTask;
            public void SetMainPage(Page page) { }
            public IList<Page> GetCurrentStack() => Pushed;
            public IReadOnlyList<Page> GetModalStack() => new List<Page>();
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own database directory.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "sso-tests-" + Guid.NewGuid().ToString("N"));
        private readonly CouchbaseDataService _database = new CouchbaseDataService();
        private WebApplication _server;
        private string _baseUrl;

        public async Task InitializeAsync()
        {
            // Forms has to be initialised with the Android context before any Xamarin.Forms page
            // or WebView is built.
            Forms.Init(PhoneHost.ApplicationContext, null);

            // Binding port 0 makes the OS choose a free port. The listener is stopped at once so
            // the web server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            _server = builder.Build();
            global::Sso.Map(_server);
            await _server.StartAsync();
            // The config below uses this address, including the /sso path, as its base URL.
            _baseUrl = $"http://127.0.0.1:{port}/sso";

            Directory.CreateDirectory(_directory);
            // The database files go in the temporary directory, which DisposeAsync deletes.
            _database.Init("sso", new DatabaseConfiguration { Directory = _directory });
        }

        public async Task DisposeAsync()
        {
            // The server is stopped and the database closed before the directory is deleted,
            // because open database files could block the delete.
            await _server.StopAsync();
            _database.Database.Close();
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Loads the web view's page as a browser would, telling the web view of each redirect, and
        /// stops at the app's own address, which no browser can load. On the sign-in page it signs in
        /// as "driver".
        /// </summary>
        private static async Task Browse(WebView webView)
        {
            // Waits up to 100 × 50 ms = 5 s for the page to set its Source. If it is still null
            // after that, the Url read below throws.
            for (var i = 0; i < 100 && webView.Source == null; i++)
            {
                await Task.Delay(50);
            }

            var url = ((UrlWebViewSource)webView.Source).Url;
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            while (url.StartsWith("http"))
            {
                var response = await http.GetAsync(url);
                // Only the sign-in page carries the hidden signin field; its value is echoed back
                // in the login form.
                var signIn = System.Text.RegularExpressions.Regex.Match(await response.Content.ReadAsStringAsync(), "name=\"signin\" value=\"([^\"]*)\"");
                if (signIn.Success)
                {
                    response = await http.PostAsync(new Uri(new Uri(url), "/sso/login"), new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        ["signin"] = signIn.Groups[1].Value,
                        ["username"] = "driver"
                    }));
                }

                // HttpStatusCode.Redirect and Found are both 302, so any other status, including
                // 303 or 307, is treated as the final page.
                if (response.StatusCode != HttpStatusCode.Redirect && response.StatusCode != HttpStatusCode.Found)
                {
                    webView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, webView.Source, url, WebNavigationResult.Success));
                    return;
                }

                // Location may be relative, so it is resolved against the URL that returned it.
                url = new Uri(new Uri(url), response.Headers.Location).ToString();
                webView.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, webView.Source, url));
            }
        }

        [Fact]
        public async Task LoginAgainstTheSignInServerStoresTheTokensAndLogoffClearsThem()
        {
            // ServiceLocator is static state, which is why the assembly attribute turns off
            // parallel test runs.
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            ServiceLocator.SetContainer(container);
            container.AddDefaultSsoBindings();
            var config = new SsoConfig(_baseUrl, "smartflow://signedin", "smartflow://signedout", "smartflow", "openid profile offline_access", "secret",
                "connect/authorize", "connect/token", "connect/endsession", "logout");
            // The named argument hands the test's temporary database to the token data service.
            var tokensDataService = container.Resolve<ISsoAuthTokensDataService>("dataService", _database);
            var ssoService = container.Resolve<ISsoService>("config", config, "ssoAuthTokensDataService", tokensDataService);
            var navigation = new PageNavigation();
            var parms = new ViewModelParameter(null, navigation, null, null, new TestLogger(), null);

            var loggedIn = new TaskCompletionSource<bool>();
            // TrySetResult keeps a second callback from throwing. The login web view page is
            // expected to be the last page pushed.
            await ssoService.LoginViaWebView(() => loggedIn.TrySetResult(true), parms);
            await Browse(((SsoWebViewPage)navigation.Pushed.Last()).EmbeddedWebView);
            // WaitAsync throws TimeoutException after 30 s instead of letting a stalled flow hang
            // the run.
            await loggedIn.Task.WaitAsync(TimeSpan.FromSeconds(30));

            Assert.True(ssoService.IsLoggedIn);
            Assert.Equal("driver", ssoService.UserSubject);
            // A second data service is resolved over the same database to read back what the login
            // stored.
            var stored = container.Resolve<ISsoAuthTokensDataService>("dataService", _database).GetAuthTokens();
            Assert.Equal(ssoService.CurrentTokens.AccessToken, stored.AccessToken);
            Assert.Equal(ssoService.CurrentTokens.IdentityToken, stored.IdentityToken);
            Assert.False(string.IsNullOrEmpty(stored.RefreshToken));

            var loggedOut = new TaskCompletionSource<bool>();
            // Logoff pushes its own web view page, so Last() now picks that page rather than the
            // login one.
            Assert.True(await ssoService.LogoffViewWebView(() => loggedOut.TrySetResult(true), parms));
            await Browse(((SsoWebViewPage)navigation.Pushed.Last()).EmbeddedWebView);
            await loggedOut.Task.WaitAsync(TimeSpan.FromSeconds(30));

            Assert.False(ssoService.IsLoggedIn);
            Assert.Null(tokensDataService.GetAuthTokens());
        }
    }
}
