namespace Elnobex.SmartFlow.Admin
{
    public class AdminUtils : IAdminUtils
    {
    }
}
