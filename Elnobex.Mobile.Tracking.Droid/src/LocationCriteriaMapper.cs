/*
 * Converts the shared LocationCriteria model into an Android Criteria object for the location
 * manager. MapToCriteria checks its input first and then copies each field, casting the model's
 * enums to Android's Accuracy and Power enums by their underlying numeric value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Tracking.Models;
using Accuracy = Android.Locations.Accuracy;
using Criteria = Android.Locations.Criteria;
using Power = Android.Locations.Power;

namespace Elnobex.Mobile.Tracking.Droid
{
    [ExcludeFromCodeCoverage]
    static class LocationCriteriaMapper
    {
        internal static Criteria MapToCriteria(LocationCriteria locationCriteria)
        {
            if (locationCriteria is null)
            {
                throw new ArgumentNullException(nameof(locationCriteria));
            }

            // High is refused only for the overall LocationAccuracy; bearing, horizontal, speed
            // and vertical accuracy are not checked and may still be High.
            if (locationCriteria.LocationAccuracy == LocationCriteria.Accuracy.High)
            {
                throw new ArgumentException("LocationCriteria.LocationAccuracy cannot be set to HIGH");
            }

            // Enum casts keep the number, not the name, so each model value maps to whichever
            // Android member has the same integer.
            return new Criteria
            {
                Accuracy = (Accuracy)locationCriteria.LocationAccuracy,
                AltitudeRequired = locationCriteria.AltitudeRequired,
                BearingAccuracy = (Accuracy)locationCriteria.BearingAccuracy,
                BearingRequired = locationCriteria.BearingRequired,
                CostAllowed = locationCriteria.CostAllowed,
                HorizontalAccuracy = (Accuracy)locationCriteria.HorizontalAccuracy,
                PowerRequirement = (Power)locationCriteria.PowerRequirement,
                SpeedAccuracy = (Accuracy)locationCriteria.SpeedAccuracy,
                SpeedRequired = locationCriteria.SpeedRequired,
                VerticalAccuracy = (Accuracy)locationCriteria.VerticalAccuracy
            };
        }
    }
}
