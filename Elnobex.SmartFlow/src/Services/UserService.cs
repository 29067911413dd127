/*
 * Wraps the microservice client's user calls: site lookups, TMC identity lookups and TMC
 * authentication. Some methods return the client's result directly, while the others map it,
 * turning sites into id strings and TMC user information into a microservice user session. Nothing
 * is stored between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data.Mappers;

namespace Elnobex.SmartFlow.Services
{
    public class UserService : IUserService
    {
        private readonly IMicroServiceClient _microServiceClient;
        private readonly IUserMapper _userMapper;
        private readonly ISiteMapper _siteMapper;

        public UserService(IMicroServiceClient microServiceClient, IUserMapper userMapper, ISiteMapper siteMapper)
        {
            _microServiceClient = microServiceClient;
            _userMapper = userMapper;
            _siteMapper = siteMapper;
        }

        /// <summary>
        /// Returns the client's sites unmapped.
        /// </summary>
        public async Task<IEnumerable<Site>> GetUserSitesAsync(string username)
        {
            return await _microServiceClient.GetUserSitesAsync(username);
        }

        /// <summary>
        /// Makes the same request as GetUserSitesAsync and keeps only the mapped ids, so calling
        /// both fetches the sites twice.
        /// </summary>
        public async Task<IEnumerable<string>> GetUserSitesIdsAsync(string username)
        {
            IEnumerable<Site> siteList = await _microServiceClient.GetUserSitesAsync(username);

            return _siteMapper.Map(siteList);
        }

        public async Task<MicroServiceUserSession> GetUserIdentityFromUsernameInTmcAsync(string username)
        {
            TmcUserInformation tmcUserInformation = await _microServiceClient.GetUserIdentityFromUsernameInTmcAsync(username);

            return _userMapper.Map(tmcUserInformation);
        }

        /// <summary>
        /// Uses the client's SSO validation call and maps its result with the same mapper as the
        /// username lookup.
        /// </summary>
        public async Task<MicroServiceUserSession> GetSsoUserInTmcAsync(string elnobexUserId)
        {
            TmcUserInformation tmcUserInformation = await _microServiceClient
                .ValidateSsoUserInTmcAsync(elnobexUserId);

            return _userMapper.Map(tmcUserInformation);
        }

        public async Task<bool> AuthenticateUserInTmcAsync(string username, string password)
        {
            return await _microServiceClient
                .AuthenticateUserInTmcAsync(username, password);
        }

        /// <summary>
        /// Unlike the version above, this returns the TMC user information rather than a bool, and
        /// leaves it unmapped.
        /// </summary>
        public async Task<TmcUserInformation> AuthenticateUserInTmcV2Async(string username, string password)
        {
            return await _microServiceClient
                .AuthenticateUserInTmcV2Async(username, password);
        }
    }
}
