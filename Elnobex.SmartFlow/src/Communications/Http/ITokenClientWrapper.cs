/*
 * Wraps IdentityModel token requests for the client credentials and refresh token grants; both
 * take optional extra parameters and a cancellation token that defaults to none.
 */
using IdentityModel.Client;
using System.Threading;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.Http
{
    public interface ITokenClientWrapper
    {
        Task<TokenResponse> RequestClientCredentialsAsync(string scope, object extra = null, CancellationToken cancellationToken = default(CancellationToken));
        Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, object extra = null, CancellationToken cancellationToken = default(CancellationToken));

    }
}
