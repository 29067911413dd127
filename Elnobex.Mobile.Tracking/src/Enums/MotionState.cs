/*
 * Whether the device is known to be stopped or moving, or unknown.
 */
namespace Elnobex.Mobile.Tracking.Enums
{
  public enum MotionState
  {
    Unknown,
    Stopped,
    Moving,
  }
}
