namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// SSO auth tokens data service
    /// </summary>
    public interface ISsoAuthTokensDataService
    {
        /// <summary>
        /// Save the specified auth tokens
        /// </summary>
        /// <param name="authTokens">Auth tokens</param>
        void Save(AuthTokens authTokens);

        /// <summary>
        /// Clear the auth tokens
        /// </summary>
        void ClearState();

        /// <summary>
        /// Get the auth tokens
        /// </summary>
        AuthTokens GetAuthTokens();
    }
}
