/*
 * Location request settings, defaulting to coarse location accuracy with nothing else required, no
 * cost allowed and no power requirement.
 */
namespace Elnobex.Mobile.Tracking.Models
{
  public class LocationCriteria
  {
    public LocationCriteria()
    {
      LocationAccuracy = Accuracy.Coarse;
      AltitudeRequired = false;
      BearingAccuracy = Accuracy.NoRequirement;
      BearingRequired = false;
      CostAllowed = false;
      HorizontalAccuracy = Accuracy.NoRequirement;
      PowerRequirement = Power.NoRequirement;
      SpeedAccuracy = Accuracy.NoRequirement;
      SpeedRequired = false;
      VerticalAccuracy = Accuracy.NoRequirement;
    }

    public enum Accuracy
    {
      NoRequirement,
      Fine,
      /// <summary>
      /// Low shares Fine's value 1 and Medium shares Coarse's value 2, so the aliases compare
      /// equal; High is 3.
      /// </summary>
      Low = Fine,

      Coarse,
      Medium = Coarse,
      High
    }

    public enum Power
    {
      NoRequirement,
      Low,
      Medium,
      High,
    }

    public Accuracy LocationAccuracy { get; set; }

    public bool AltitudeRequired { get; set; }

    public Accuracy BearingAccuracy { get; set; }

    public bool BearingRequired { get; set; }

    public bool CostAllowed { get; set; }

    public Accuracy HorizontalAccuracy { get; set; }

    public Power PowerRequirement { get; set; }

    public Accuracy SpeedAccuracy { get; set; }

    public bool SpeedRequired { get; set; }

    public Accuracy VerticalAccuracy { get; set; }
  }
}
