/*
 * Persisted record of the tokens and claims. The constructor derives Id and Key from one constant,
 * so every instance maps to the same stored record.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.Mobile.SSO.Model
{
    public class SsoAuthTokensState : EntityBase<SsoAuthTokensState>
    {
        public const string SsoAuthTokensStateId = "SsoAuthTokensState";

        public SsoAuthTokensState()
        {
            Id = SsoAuthTokensStateId;
            Key = KeyForId(SsoAuthTokensStateId);
            Claims = new List<SsoClaim>();
        }

        public string IdentityToken { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        /// <summary>
        /// Has no setter, so callers change this list in place.
        /// </summary>
        public List<SsoClaim> Claims { get; }
    }
}
