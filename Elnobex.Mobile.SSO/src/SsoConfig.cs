/*
 * Holds the settings for signing in against an identity server, and builds full endpoint addresses
 * from possibly relative ones each time they are read.
 */
using System;

namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// The authorization, token, end session and logout addresses may be given relative to the
    /// identity server's base URL, e.g. "connect/token"; they are read back as full addresses.
    /// </summary>
    public class SsoConfig : ISsoConfig
    {
        /// <summary>
        /// These are kept as given. The public properties resolve them against the base URL on
        /// every read, so the stored values may be relative.
        /// </summary>
        private readonly string _authorizationUrl;
        private readonly string _tokenUrl;
        private readonly string _endSessionUrl;
        private readonly string _logoutUrl;

        public SsoConfig(string identityServerBaseUrl, string redirectUriLoggedIn, string redirectUriLoggedOut, string clientId,
            string scopes, string secret, string authorizationUrl, string tokenUrl, string endSessionUrl, string logoutUrl)
        {
            IdentityServerBaseUrl = identityServerBaseUrl;
            RedirectUriLoggedIn = redirectUriLoggedIn;
            RedirectUriLoggedOut = redirectUriLoggedOut;
            ClientId = clientId;
            Scopes = scopes;
            Secret = secret;
            _authorizationUrl = authorizationUrl;
            _tokenUrl = tokenUrl;
            _endSessionUrl = endSessionUrl;
            _logoutUrl = logoutUrl;
        }

        public string IdentityServerBaseUrl { get; }

        public string RedirectUriLoggedIn { get; }

        public string RedirectUriLoggedOut { get; }

        public string ClientId { get; }

        public string Scopes { get; }

        public string Secret { get; }

        public string AuthorizationUrl => FromBase(_authorizationUrl);

        public string TokenUrl => FromBase(_tokenUrl);

        public string EndSessionUrl => FromBase(_endSessionUrl);

        public string LogoutUrl => FromBase(_logoutUrl);

        private string FromBase(string url)
        {
            // Empty values, values that are already absolute, and any value when there is no base
            // URL are returned unchanged.
            if (string.IsNullOrEmpty(url) || Uri.IsWellFormedUriString(url, UriKind.Absolute) || string.IsNullOrEmpty(IdentityServerBaseUrl))
            {
                return url;
            }

            // Exactly one slash joins the parts: base "B/" with "/connect/token" gives
            // "B/connect/token", and so do "B" with "connect/token".
            return IdentityServerBaseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
        }
    }
}
