namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Logout flow listener. It is told when logout has completed.
    /// </summary>
    public interface ILogoutListener : IWebViewListener
    {
        /// <summary>
        /// Called when a user has logged out successfully
        /// </summary>
        void OnLoggedOut();
    }
}
