/*
 * Significant motion status: unknown, significantly stopped, or significantly moving.
 */
namespace Elnobex.Mobile.Tracking.Enums
{
  public enum SignificantMotionState
  {
    Unknown,
    SignificantlyStopped,
    SignificantlyMoving,
  }
}
