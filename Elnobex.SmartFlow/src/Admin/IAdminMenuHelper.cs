/*
 * Contract for an asynchronous operation that presents the admin logon.
 */
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Admin
{
    public interface IAdminMenuHelper
    {
        Task ShowAdminLogon();
    }
}
