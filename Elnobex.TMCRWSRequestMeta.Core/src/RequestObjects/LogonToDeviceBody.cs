/*
 * Device logon request combining device details, a vehicle choice and a nullable SourceType
 * integer.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class LogonToDeviceBody
    {
        public UserLogonDevice Device { get; set; }
        public Vehicle Vehicle { get; set; }
        public int? SourceType { get; set; }
    }
}
