namespace Elnobex.SmartFlow.Admin
{
    public class AdminMenuBuilder : IAdminMenuBuilder
    {
    }
}
