namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Login flow listener. It receives the tokens once login completes.
    /// </summary>
    public interface ILoginListener : IWebViewListener
    {
        /// <summary>
        /// Called when a user is logged in
        /// </summary>
        /// <param name="authTokens"></param>
        void OnLoggedIn(AuthTokens authTokens);
    }
}
