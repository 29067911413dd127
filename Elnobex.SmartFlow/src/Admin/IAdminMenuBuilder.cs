/*
 * Contract for producing the page menu used for admin functions.
 */
using Elnobex.Mobile.Core.Menu;

namespace Elnobex.SmartFlow.Admin
{
    public interface IAdminMenuBuilder
    {
        PageMenu BuildAdminMenu();
    }
}
