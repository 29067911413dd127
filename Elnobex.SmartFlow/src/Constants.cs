namespace Elnobex.SmartFlow
{
    public static class Constants
    {
        /// <summary>
        /// Secure storage key of the TMC logon token.
        /// </summary>
        public const string TmcAuthToken = "TmcAuthToken";
    }
}
