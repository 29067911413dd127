namespace Elnobex.SmartFlow.Communications.MicroService
{
    /// <summary>
    /// Secure storage keys of the micro service tokens.
    /// </summary>
    public enum SsoPreferences
    {
        MicroServiceAccessToken,
        MicroServiceRefreshToken
    }
}
