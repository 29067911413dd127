namespace Elnobex.SmartFlow.Admin
{
    public class AdminLoginPageViewModel : IAdminLogin
    {
    }
}
