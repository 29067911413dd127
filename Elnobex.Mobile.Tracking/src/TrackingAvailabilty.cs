/*
 * Whether location tracking can run, and if not, whether permission or hardware blocks it.
 */
namespace Elnobex.Mobile.Tracking
{
  public enum TrackingAvailabilty
  {
    Unknown,
    AvailableForegroundOnly,
    Available,
    PermissionRequired,
    UnavailableHardware,
    PermissionDenied
  }
}
