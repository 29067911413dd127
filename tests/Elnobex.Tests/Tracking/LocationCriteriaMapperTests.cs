/*
 * Checks the Android tracking assembly's mapper from the app's LocationCriteria to
 * Android.Locations.Criteria. Because the mapper is internal, it calls the static non-public
 * MapToCriteria through reflection. The fact gives each accuracy field a different level so that a
 * swapped field fails. It also checks the booleans, that AltitudeRequired stays false when it is
 * not set, and that High as the overall accuracy throws ArgumentException.
 */
using System;
using System.Reflection;
using Android.Locations;
using Elnobex.Mobile.Tracking.Droid;
using Elnobex.Mobile.Tracking.Models;
using Xunit;

namespace Elnobex.Tests.Tracking
{
    public class LocationCriteriaMapperTests
    {
        /// <summary>
        /// The mapper is internal to the tracking service's assembly.
        /// </summary>
        private static Criteria Map(LocationCriteria locationCriteria)
        {
            // If the type or method name changes, GetType or GetMethod returns null and this
            // throws NullReferenceException instead of testing the mapping.
            var map = typeof(TrackingService).Assembly.GetType("Elnobex.Mobile.Tracking.Droid.LocationCriteriaMapper")
                .GetMethod("MapToCriteria", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                return (Criteria)map.Invoke(null, new object[] { locationCriteria });
            }
            catch (TargetInvocationException e)
            {
                // Invoke wraps the mapper's own exception, so it is unwrapped for Assert.Throws to
                // see the ArgumentException.
                throw e.InnerException;
            }
        }

        [Fact]
        public void TheAppsCriteriaReachAndroidFieldForFieldAndHighAccuracyIsRefused()
        {
            var criteria = Map(new LocationCriteria
            {
                LocationAccuracy = LocationCriteria.Accuracy.Fine,
                PowerRequirement = LocationCriteria.Power.Medium,
                HorizontalAccuracy = LocationCriteria.Accuracy.High,
                VerticalAccuracy = LocationCriteria.Accuracy.Medium,
                BearingAccuracy = LocationCriteria.Accuracy.Low,
                SpeedAccuracy = LocationCriteria.Accuracy.NoRequirement,
                SpeedRequired = true,
                CostAllowed = true
            });

            Assert.Equal(Accuracy.Fine, criteria.Accuracy);
            Assert.Equal(Power.Medium, criteria.PowerRequirement);
            Assert.Equal(Accuracy.High, criteria.HorizontalAccuracy);
            Assert.Equal(Accuracy.Medium, criteria.VerticalAccuracy);
            Assert.Equal(Accuracy.Low, criteria.BearingAccuracy);
            Assert.Equal(Accuracy.NoRequirement, criteria.SpeedAccuracy);
            Assert.True(criteria.SpeedRequired);
            Assert.True(criteria.CostAllowed);
            Assert.False(criteria.AltitudeRequired);
            Assert.Throws<ArgumentException>(() => Map(new LocationCriteria { LocationAccuracy = LocationCriteria.Accuracy.High }));
        }
    }
}
