/*
 * Attaches an RwsLogon response to a host system.
 */
using Elnobex.SmartFlow.Data;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.SmartFlow
{
    public interface ISystems
    {
        void AddLogonResponseToSystem(HostSystem system, RwsLogon rwsLogon);
    }
}
