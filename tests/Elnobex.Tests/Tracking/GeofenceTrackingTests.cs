/*
 * Feeds hand-made location fixes to a JourneyTrackingController through a fake platform, expecting
 * one fence of each listed shape to raise one arrival and then one departure, and checks that a
 * CorridorGeofence tests only the legs of its path. The fake keeps the parameters the controller
 * hands it, and every fix goes through their OnLocationUpdate callback, so InitializeTracking must
 * run before any fix.
 */
using System;
using System.Collections.Generic;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking;
using Elnobex.Mobile.Tracking.Geofence;
using Elnobex.Mobile.Tracking.Models;
using Xunit;

namespace Elnobex.Tests.Tracking
{
    public class GeofenceTrackingTests
    {
        /// <summary>
        /// Keeps the parameters passed to InitializeTracking so the test can push fixes into the
        /// controller's callback.
        /// </summary>
        private class FakePlatformTracking : IPlatformTracking
        {
            public PlatformTrackingParms Parms;
            public TrackingAvailabilty Availability => TrackingAvailabilty.Available;
            public bool IsListening { get; private set; }
            public void InitializeTracking(PlatformTrackingParms parms) => Parms = parms;
            public void StartListening() => IsListening = true;
            public void StopListening() => IsListening = false;
        }

        /// <summary>
        /// Fixed UTC base; each fix is offset from it by whole seconds, so the gaps between fixes
        /// are exact.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 1, 1, 8, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Each fence covers the test point 51.5, -0.12: four corners 0.001 degrees around it, two
        /// points 0.002 degrees of longitude either side with a 50 m radius, or the point itself
        /// with a 100 m radius.
        /// </summary>
        private static GeofenceParms Fence(GeofenceShape shape)
        {
            switch (shape)
            {
                case GeofenceShape.P:
                    return new GeofenceParms
                    {
                        Shape = shape,
                        Points = new List<GeofencePoint>
                        {
                            new GeofencePoint(51.499, -0.121), new GeofencePoint(51.501, -0.121),
                            new GeofencePoint(51.501, -0.119), new GeofencePoint(51.499, -0.119)
                        }
                    };
                case GeofenceShape.C:
                    return new GeofenceParms
                    {
                        Shape = shape,
                        RadiusInMeters = 50,
                        Points = new List<GeofencePoint> { new GeofencePoint(51.5, -0.122), new GeofencePoint(51.5, -0.118) }
                    };
                default:
                    return new GeofenceParms { Shape = shape, RadiusInMeters = 100, Points = new List<GeofencePoint> { new GeofencePoint(51.5, -0.12) } };
            }
        }

        [Theory]
        [InlineData(GeofenceShape.R)]
        [InlineData(GeofenceShape.P)]
        [InlineData(GeofenceShape.C)]
        public void MovingIntoAndOutOfAFenceRaisesArrivalAndDepartureOnce(GeofenceShape shape)
        {
            // Puts a container holding only a test logger into the static service locator; tests
            // run one at a time because this state is shared.
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            ServiceLocator.SetContainer(container);

            var platform = new FakePlatformTracking();
            var controller = new JourneyTrackingController(platform);
            controller.InitializeTracking(new JourneyTrackingParms
            {
                GPSMonitorFrequencyInSeconds = 1,
                StoppedDurationInSeconds = 60,
                MaxStoppedSpeedInMetresPerSecond = 1,
                MaxAccuraccyInMetres = 50,
                MaxLocationWanderInMetres = 20,
                LocationCriteria = new LocationCriteria()
            });
            controller.StartListening();

            var fences = new List<GeofenceParms> { Fence(shape) };
            var arrivals = 0;
            var departures = 0;
            controller.StartMonitoringForArrival(fences, arrived => arrivals++);

            void Fix(double latitude, double longitude, int seconds) =>
                platform.Parms.OnLocationUpdate(new LocationUpdate(latitude, longitude, Start.AddSeconds(seconds), true, 10, 0, 0));

            // Moving from 51.51 to 51.5 in 30 s covers about 1.1 km, near 37 m/s, far above the 1
            // m/s stopped speed, and no arrival is expected yet.
            Fix(51.51, -0.12, 0);
            Fix(51.5, -0.12, 30);
            Assert.Equal(0, arrivals);
            // Staying put at 100 s and 200 s, 70 s and 170 s after reaching the point, passes the
            // 60 s stopped duration; exactly one arrival is expected over both fixes.
            Fix(51.5, -0.12, 100);
            Fix(51.5, -0.12, 200);
            Assert.Equal(1, arrivals);

            // A fix still inside at 230 s must raise no departure, and leaving must not raise a
            // second arrival.
            controller.StartMonitoringForDeparture(fences, departed => departures++);
            Fix(51.5, -0.12, 230);
            Assert.Equal(0, departures);
            Fix(51.51, -0.12, 260);
            Fix(51.52, -0.12, 290);
            Assert.Equal(1, departures);
            Assert.Equal(1, arrivals);
        }

        [Fact]
        public void ACorridorDoesNotRunFromTheEndOfItsPathBackToItsStart()
        {
            // The point 51.502, -0.12 is about 222 m from the first leg and 139 m from the second,
            // well beyond 50 m, yet lies exactly midway on a line from the last corner back to the
            // first, so it is outside only if the path stays open.
            var corridor = new CorridorGeofence(new List<GeofencePoint>
            {
                new GeofencePoint(51.5, -0.122), new GeofencePoint(51.5, -0.118), new GeofencePoint(51.504, -0.118)
            }, 50);

            Assert.True(corridor.IsLocationCentreWithin(new LocationUpdate(51.5, -0.12, Start, true, 10, 0, 0)));
            Assert.False(corridor.IsLocationCentreWithin(new LocationUpdate(51.502, -0.12, Start, true, 10, 0, 0)));
        }
    }
}
