/*
 * Fixed catalogue of backend connection settings with one entry per environment value used here:
 * three plain entries and three WebView SSO entries, covering the same three hosts. Each entry
 * carries a REST base address, an identity server address with client credentials and scopes, and
 * a WebSocket replication address. Callers read the whole list through ServiceConnections, or take
 * the entry for DefaultEnvironment through DefaultServiceConnection. The class also derives from
 * EntityBase, so an instance can be persisted like other entities.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.SmartFlow.Data
{
    public class ServiceConnection : EntityBase<ServiceConnection>
    {
        /// <summary>
        /// Selects the entry that DefaultServiceConnection returns. If this names an environment
        /// that is absent from the list, or present twice, that property throws.
        /// </summary>
        public static readonly ServiceConnectionEnvironment DefaultEnvironment = ServiceConnectionEnvironment.Live;

        /// <summary>
        /// Built once when the type initialises. Plain and SSO entries for the same host share
        /// addresses and differ in client id, secret, scopes and, for SSO entries only, the
        /// redirect addresses.
        /// </summary>
        private static readonly IList<ServiceConnection> serviceConnections = new List<ServiceConnection>
        {
            new ServiceConnection
            {
                Environment = ServiceConnectionEnvironment.Oat,
                Name = Strings.OAT,
                BaseAPIURI = "https://oat.fleet-platform.example",
                SSOBaseURI = "https://oat.fleet-platform.example/identityserver/identity",
                SSOClientId = "<sso-client-id>",
                SSOSecret = "<sso-client-secret>",
                SSOScopes = "apiroles",
                ReplicationUri = "wss://oat.fleet-platform.example"
            },
            new ServiceConnection
            {
                Environment = ServiceConnectionEnvironment.Cert,
                Name = Strings.CERT,
                BaseAPIURI = "https://cert.fleet-platform.example",
                SSOBaseURI = "https://cert.fleet-platform.example/identityserver/identity",
                SSOClientId = "<sso-client-id>",
                SSOSecret = "<sso-client-secret>",
                SSOScopes = "apiroles",
                ReplicationUri = "wss://cert.fleet-platform.example"
            },
            new ServiceConnection
            {
                Environment = ServiceConnectionEnvironment.Live,
                Name = Strings.Production,
                BaseAPIURI = "https://live.fleet-platform.example",
                SSOBaseURI = "https://live.fleet-platform.example/identityserver/identity",
                SSOClientId = "<sso-client-id>",
                SSOSecret = "<sso-client-secret>",
                SSOScopes = "apiroles",
                ReplicationUri = "wss://live.fleet-platform.example"
            },

            // WebView SSO
            new ServiceConnection
            {
                Environment = ServiceConnectionEnvironment.OatSso,
                Name = Strings.OAT_SSO_WebView,
                BaseAPIURI = "https://oat.fleet-platform.example",
                SSOBaseURI = "https://oat.fleet-platform.example/identityserver/identity",
                SSOClientId = "<sso-webview-client-id>",
                SSOSecret = "<sso-webview-client-secret>",
                SSOScopes = "openid profile consignmentservices offline_access",
                SSORedirectURILoggedIn = "https://webview-client.example/successful/loggedIn/",
                SSORedirectURILoggedOut = "https://webview-client.example/successful/loggedOut/",
                ReplicationUri = "wss://oat.fleet-platform.example"
            },
            new ServiceConnection
            {
                Environment = ServiceConnectionEnvironment.CertSso,
                Name = Strings.CERT_SSO_WebView,
                BaseAPIURI = "https://cert.fleet-platform.example",
                SSOBaseURI = "https://cert.fleet-platform.example/identityserver/identity",
                SSOClientId = "<sso-webview-client-id>",
                SSOSecret = "<sso-webview-client-secret>",
                SSOScopes = "openid profile consignmentservices offline_access",
                SSORedirectURILoggedIn = "https://webview-client.example/successful/loggedIn/",
                SSORedirectURILoggedOut = "https://webview-client.example/successful/loggedOut/",
                ReplicationUri = "wss://cert.fleet-platform.example"
            },
            new ServiceConnection
            {
                Environment = ServiceConnectionEnvironment.LiveSso,
                Name = Strings.Production_SSO_WebView,
                BaseAPIURI = "https://live.fleet-platform.example",
                SSOBaseURI = "https://live.fleet-platform.example/identityserver/identity",
                SSOClientId = "<sso-webview-client-id>",
                SSOSecret = "<sso-webview-client-secret>",
                SSOScopes = "openid profile consignmentservices offline_access",
                SSORedirectURILoggedIn = "https://webview-client.example/successful/loggedIn/",
                SSORedirectURILoggedOut = "https://webview-client.example/successful/loggedOut/",
                ReplicationUri = "wss://live.fleet-platform.example"
            }
        };

        /// <summary>
        /// Returns the static list itself, not a copy. Anything added or removed through it is seen
        /// by every later caller, including DefaultServiceConnection.
        /// </summary>
        public static IList<ServiceConnection> ServiceConnections => serviceConnections;

        /// <summary>
        /// Searches the list on every read. Single throws InvalidOperationException when no entry,
        /// or more than one, has the default environment; in the list as shown, exactly one entry
        /// is Live.
        /// </summary>
        public static ServiceConnection DefaultServiceConnection =>
            ServiceConnections.Single(x => x.Environment == DefaultEnvironment);

        /// <summary>
        /// Identifies the entry. DefaultServiceConnection matches on this value, not on Name.
        /// </summary>
        public ServiceConnectionEnvironment Environment { get; set; }

        public string Name { get; set; }
        public string BaseAPIURI { get; set; }
        public string SSOBaseURI { get; set; }
        public string SSOClientId { get; set; }
        public string SSOSecret { get; set; }
        /// <summary>
        /// SSO entries ask for the standard OpenID Connect scopes openid and offline_access, the
        /// latter requesting a refresh token. Plain entries ask only for apiroles.
        /// </summary>
        public string SSOScopes { get; set; }
        /// <summary>
        /// Only the SSO entries set the two redirect addresses; on the plain entries both stay
        /// null.
        /// </summary>
        public string SSORedirectURILoggedIn { get; set; }
        public string SSORedirectURILoggedOut { get; set; }

        public string ReplicationUri { get; set; }
    }
}
