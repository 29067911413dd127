/*
 * Event data that carries the tokens set when tokens are updated.
 */
using System;

namespace Elnobex.Mobile.SSO
{
    public class TokenUpdatedEventArgs : EventArgs
    {
        public TokenUpdatedEventArgs(AuthTokens authTokens)
        {
            AuthTokens = authTokens;
        }

        public AuthTokens AuthTokens { get; }
    }
}
