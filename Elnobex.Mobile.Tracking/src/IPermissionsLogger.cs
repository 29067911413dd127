/*
 * Contract with a single call that logs permissions.
 */
namespace Elnobex.Mobile.Tracking
{
  public interface IPermissionsLogger
  {
    void LogPermissions();
  }
}
