/*
 * Tracking event kinds, each pinned to an explicit numeric code.
 */
namespace Elnobex.Mobile.Tracking.Models
{
  public enum EventCode
  {
    Moving = 20,
    Stopped = 3,
    TimedReport = 6,
    DistanceLog = 14
  }
}
