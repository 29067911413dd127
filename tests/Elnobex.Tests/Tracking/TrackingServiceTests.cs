/*
 * Checks that the Android TrackingService, started with a null intent as after a system restart,
 * listens again: a location set on the host must reach the OnLocationUpdate callback.
 */
using System;
using System.IO;
using Android.Runtime;
using AndroidHost;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Droid;
using Elnobex.Mobile.Tracking.Models;
using Xunit;

namespace Elnobex.Tests.Tracking
{
    public class TrackingServiceTests
    {
        [Fact]
        public void AServiceThatTheSystemRestartsWithoutAnIntentListensAgain()
        {
            using var session = new HostSession(new HostOptions { AppDataDirectory = Path.Combine(Path.GetTempPath(), "elnobex-phone-" + Guid.NewGuid()) });
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            ServiceLocator.SetContainer(container);
            LocationUpdate received = null;
            TrackingService.NotificationChannelId = "tracking";
            TrackingService.NotificationChannelName = "Tracking";
            // The static channel and tracking parameters are set before the service is created;
            // the callback keeps the last update for the assertion.
            TrackingService.TrackingParms = new PlatformTrackingParms { OnLocationUpdate = update => received = update };
            var service = new TrackingService();

            service.OnCreate();
            service.OnStartCommand(null, 0, 1);
            PhoneHost.SetLocation(53.7443, -0.3326);
            PhoneHost.WaitForIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(10));

            // The null-conditional makes a missing update fail the comparison instead of throwing.
            Assert.Equal(53.7443, received?.Latitude);
        }
    }
}
