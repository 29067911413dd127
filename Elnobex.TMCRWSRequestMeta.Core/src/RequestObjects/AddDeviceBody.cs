/*
 * Pairs a device identifier string with a UserLogonDevice description in one request body.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class AddDeviceBody
    {
        public string DeviceId { get; set; }

        public UserLogonDevice Device { get; set; }
    }
}
