/*
 * Chooses which credential GetAuthorizationToken builds a token from; values start at 1.
 */
namespace Elnobex.TMCRWSRequestMeta.Core
{
    public enum LogonMethod
    {
        DriverId = 1,
        DriverPin = 2,
        DriverCard = 3
    }
}
