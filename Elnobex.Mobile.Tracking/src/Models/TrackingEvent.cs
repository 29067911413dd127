/*
 * Immutable record of a tracking event: its code, the location where it happened and the running
 * distance, each checked in the constructor.
 */
using System;

namespace Elnobex.Mobile.Tracking.Models
{
  public class TrackingEvent
  {
    public TrackingEvent(EventCode eventCode, LocationUpdate locationUpdate, double totalDistanceInMetres)
    {
      // GetType on the EventCode property yields the enum type, so IsDefined rejects any unnamed
      // value, such as (EventCode)5 or zero.
      if (Enum.IsDefined(EventCode.GetType(), eventCode))
      {
        EventCode = eventCode;
      }
      else
      {
        throw new ArgumentException($"Unknown EventCode: {(int)eventCode}", nameof(eventCode));
      }

      // A null location throws before the distance is checked.
      LocationUpdate = locationUpdate ?? throw new ArgumentNullException(nameof(locationUpdate));

      // Zero passes; negatives throw, and so does NaN, since it fails the comparison.
      if (totalDistanceInMetres >= 0)
      {
        TotalDistanceInMeters = totalDistanceInMetres;
      }
      else
      {
        throw new ArgumentException("Cannot be less than zero", nameof(totalDistanceInMetres));
      }
    }

    public EventCode EventCode { get; }

    public LocationUpdate LocationUpdate { get; }

    public double TotalDistanceInMeters { get; }

    public override string ToString()
    {
      // Reads coordinates and time from LocationUpdate, which the constructor guarantees is not
      // null.
      return $"EventCode: {EventCode} Latitude: {LocationUpdate.Latitude}, Longitude: {LocationUpdate.Longitude}, Time: {LocationUpdate.Time} TotalDistanceInMeters: {TotalDistanceInMeters}"; ;
    }
  }
}
