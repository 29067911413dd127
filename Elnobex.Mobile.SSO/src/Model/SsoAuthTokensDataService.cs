/*
 * Keeps the signed-in user's tokens and claims in one Couchbase entity with a fixed id. Each
 * public method first goes through GetCurrentOrCreateNew, which saves an empty entity when none
 * exists, so even GetAuthTokens can write on first use. Save overwrites all three tokens and
 * replaces the claim list, ClearState nulls the tokens and empties the claims, and GetAuthTokens
 * turns the stored pairs back into Claim objects.
 */
using System.Linq;
using System.Security.Claims;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.Mobile.SSO.Model
{
    public class SsoAuthTokensDataService : ISsoAuthTokensDataService
    {
        private readonly ICouchbaseDataService _dataService;

        public SsoAuthTokensDataService(ICouchbaseDataService dataService)
        {
            _dataService = dataService;
        }

        private SsoAuthTokensState GetCurrentOrCreateNew()
        {
            var state = _dataService.Get<SsoAuthTokensState>(SsoAuthTokensState.KeyForId(SsoAuthTokensState.SsoAuthTokensStateId));

            if (state == null)
            {
                state = new SsoAuthTokensState();
                _dataService.Save(state);
            }

            return state;
        }

        /// <inheritdoc />
        public void Save(AuthTokens authTokens)
        {
            var state = GetCurrentOrCreateNew();
            state.AccessToken = authTokens.AccessToken;
            state.RefreshToken = authTokens.RefreshToken;
            state.IdentityToken = authTokens.IdentityToken;

            var claims = authTokens.Claims
                .Select(c => new SsoClaim {Type = c.Type, Value = c.Value}).ToList();
            // The stored list is emptied and refilled rather than appended to, so claims from an
            // earlier login do not survive.
            state.Claims.Clear();
            foreach (var claim in claims)
            {
                state.Claims.Add(claim);
            }

            _dataService.Save(state);
        }

        /// <inheritdoc />
        public void ClearState()
        {
            var state = GetCurrentOrCreateNew();
            state.AccessToken = null;
            state.RefreshToken = null;
            state.IdentityToken = null;
            state.Claims.Clear();
            _dataService.Save(state);
        }

        /// <inheritdoc />
        public AuthTokens GetAuthTokens()
        {
            var state = GetCurrentOrCreateNew();

            // A blank identity token means there is no session, so null is returned even if an
            // access or refresh token is still stored.
            if (string.IsNullOrWhiteSpace(state.IdentityToken))
                return null;

            return new AuthTokens
            {
                IdentityToken = state.IdentityToken,
                AccessToken = state.AccessToken,
                RefreshToken = state.RefreshToken,
                Claims = state.Claims.Select(c => new Claim(c.Type, c.Value)).ToList()
            };
        }
    }
}
