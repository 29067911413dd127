/*
 * Copies the three tokens and the user's claims out of an OIDC login result into a settable object
 * that can be stored and read back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using IdentityModel.OidcClient;

namespace Elnobex.Mobile.SSO
{
    /// <summary>
    /// The tokens and claims of a signed-in user.
    /// </summary>
    public class AuthTokens
    {
        public string IdentityToken { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public List<Claim> Claims { get; set; } = new List<Claim>();

        public static AuthTokens Create(LoginResult loginResult)
        {
            // A result with no user gives an empty claims list rather than null, so claim lookups
            // need not check for it.
            return new AuthTokens
            {
                IdentityToken = loginResult.IdentityToken,
                AccessToken = loginResult.AccessToken,
                RefreshToken = loginResult.RefreshToken,
                Claims = loginResult.User?.Claims.ToList() ?? new List<Claim>()
            };
        }
    }
}
