/*
 * Contract for looking up a user's sites and identity and for authenticating users; every call is
 * asynchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication.ResponseObjects;

namespace Elnobex.SmartFlow.Services
{
    public interface IUserService
    {
        Task<IEnumerable<Site>> GetUserSitesAsync(string username);
        Task<IEnumerable<string>> GetUserSitesIdsAsync(string username);
        Task<MicroServiceUserSession> GetUserIdentityFromUsernameInTmcAsync(string username);
        Task<MicroServiceUserSession> GetSsoUserInTmcAsync(string elnobexUserId);
        /// <summary>
        /// There are two ways to authenticate: this one answers only a bool, while the V2 call
        /// answers the user's information.
        /// </summary>
        Task<bool> AuthenticateUserInTmcAsync(string username, string password);
        Task<TmcUserInformation> AuthenticateUserInTmcV2Async(string username, string password);
    }
}
