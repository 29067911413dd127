namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Settings that describe the identity server and client registration used by the login and
    /// logout flows.
    /// </summary>
    public interface ISsoConfig
    {
        /// <summary>
        /// IdentityServer base URL
        /// </summary>
        string IdentityServerBaseUrl { get; }

        /// <summary>
        /// URI to return to after login
        /// </summary>
        string RedirectUriLoggedIn { get; }

        /// <summary>
        /// URI to return to after logout
        /// </summary>
        string RedirectUriLoggedOut { get; }

        /// <summary>
        /// Client Id
        /// </summary>
        string ClientId { get; }

        /// <summary>
        ///  Scopes - a concatenation of the allowed scopes where each scope is separated with a space.
        /// </summary>
        string Scopes { get; }

        /// <summary>
        /// Secret, esp for implicit flow
        /// </summary>
        string Secret { get; }

        /// <summary>
        ///  Authorization URL. Used with Implicit Flow
        /// </summary>
        string AuthorizationUrl { get; }

        /// <summary>
        /// Token URL. Used with Code FLow
        /// </summary>
        string TokenUrl { get; }

        /// <summary>
        /// End session URL, relative to the base URI.
        /// https://your_token_server/identity/connect/endsession
        /// </summary>
        string EndSessionUrl { get; }

        /// <summary>
        /// Log Out URL used as callback when logging out is finished.
        /// </summary>
        string LogoutUrl { get; }
    }
}
