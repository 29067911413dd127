/*
 * Maps TMC user information into a micro service user session.
 */
using Elnobex.Mobile.Communication.ResponseObjects;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface IUserMapper
    {
         MicroServiceUserSession Map(TmcUserInformation tmcUserInformation);

    }
}
