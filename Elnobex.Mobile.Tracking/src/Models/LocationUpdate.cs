/*
 * One location fix with its time, optional accuracy, course and speed, plus a check of fix quality
 * against a limit.
 */
using System;

namespace Elnobex.Mobile.Tracking.Models
{
  public class LocationUpdate
  {
    public LocationUpdate(double latitude, double longitude, DateTime time, bool hasAccuracy, double accuracyInMetres, double course, double speedInMetresPerSecond)
    {
      Latitude = latitude;
      Longitude = longitude;
      Time = time;
      HasAccuracy = hasAccuracy;
      AccuracyInMetres = accuracyInMetres;
      Course = course;
      SpeedInMetresPerSecond = speedInMetresPerSecond;
    }

    /// <summary>
    /// Copies each of the seven values, so the copy can be changed without touching the source.
    /// </summary>
    public LocationUpdate(LocationUpdate source)
    {
      Latitude = source.Latitude;
      Longitude = source.Longitude;
      Time = source.Time;
      HasAccuracy = source.HasAccuracy;
      AccuracyInMetres = source.AccuracyInMetres;
      Course = source.Course;
      SpeedInMetresPerSecond = source.SpeedInMetresPerSecond;
    }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public DateTime Time { get; set; }

    public bool HasAccuracy { get; set; }

    public double AccuracyInMetres { get; set; }

    public double Course { get; set; }

    public double SpeedInMetresPerSecond { get; set; }

    public bool CheckLocationHasFix(int maximumAccuracyInMetres)
    {
      // Requires a reported accuracy at or under the limit: with a limit of 50, accuracy 50
      // passes, 51 fails, and no accuracy fails.
      return HasAccuracy && AccuracyInMetres <= maximumAccuracyInMetres;
    }

    public override string ToString()
    {
      // Leaves out accuracy, course and speed.
      return $"Latitude: {Latitude}, Longitude: {Longitude}, Time: {Time}";
    }
  }
}
