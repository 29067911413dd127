namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Listener interface to events in the flow of logging in/out with a Web View
    /// </summary>
    public interface IWebViewListener
    {
        /// <summary>
        /// Called when the back button is clicked
        /// </summary>
        void OnBackClicked();

        /// <summary>
        /// When this is false, back presses on the web view pages are swallowed and OnBackClicked
        /// is never called.
        /// </summary>
        bool CanShowBackButton();
    }
}
