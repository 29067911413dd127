/*
 * Contract returning three version strings: common, app version and app build number.
 */
namespace Elnobex.SmartFlow.Admin
{
    public interface IAdminUtils
    {
        string CommonVersion();
        string AppVersion();
        string AppBuildNumber();
    }
}
