namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// Token updated event
    /// </summary>
    public delegate void TokenUpdatedEventHandler(object sender, TokenUpdatedEventArgs e);
}
