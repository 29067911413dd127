namespace Elnobex.Mobile.Tracking.Models
{
  /// <summary>
  /// A position on the flat plane of a geofence: X metres east and Y metres north of its first point.
  /// </summary>
  public struct Point
  {
    public Point(double x, double y)
    {
      X = x;
      Y = y;
    }

    public double X { get; set; }

    public double Y { get; set; }
  }
}
