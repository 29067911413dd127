namespace Elnobex.SmartFlow.Admin
{
    public class AdminMenuHelper : IAdminMenuHelper
    {
    }
}
