/*
 * Builds a user session from user information by copying the full name and the username; no other
 * fields are set.
 */
using Elnobex.Mobile.Communication.ResponseObjects;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public class UserMapper : IUserMapper
    {
        public MicroServiceUserSession Map(TmcUserInformation tmcUserInformation)
        {
            return new MicroServiceUserSession
                   {
                       UsersFullName = tmcUserInformation.Fullname,
                       Username = tmcUserInformation.Username
                   };
        }
    }
}
