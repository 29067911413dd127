/*
 * Tests the inactivity service resolved from the shared CoreApp's container: it raises
 * MaxInactivityPeriodElapsed once the period passes without a touch, and a touch restarts the
 * period. Each test removes its handler and calls Stop(true) in finally, so the shared service is
 * left stopped for the next test in the collection.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Elnobex.Mobile.Core.InactivityService;
using Elnobex.Mobile.IocContainer.IoC;
using Xunit;

namespace Elnobex.Tests.Core
{
    [Collection("Core")]
    public class InactivityTests
    {
        private readonly CoreApp _core;

        public InactivityTests(CoreApp core)
        {
            _core = core;
        }

        [Fact]
        public void TheTimeoutIsRaisedAfterThePeriodWithoutTouchesAndATouchRestartsThePeriod()
        {
            var service = ServiceLocator.Resolve<IInactivityService>();
            var clock = Stopwatch.StartNew();
            var raisedAt = TimeSpan.Zero;
            using (var raised = new ManualResetEventSlim())
            {
                EventHandler onElapsed = (sender, args) =>
                {
                    raisedAt = clock.Elapsed;
                    raised.Set();
                };
                service.MaxInactivityPeriodElapsed += onElapsed;
                try
                {
                    // With a 2000 ms period and a touch at about 500 ms, the event should come no
                    // earlier than about 2500 ms; the 2450 ms lower bound leaves 50 ms of slack.
                    service.Start(TimeSpan.FromMilliseconds(2000), false);
                    Thread.Sleep(500);
                    // Raises a TouchStarted event through the phone touch service, as a real touch
                    // would.
                    _core.Touch.Touch();

                    Assert.True(raised.Wait(TimeSpan.FromSeconds(15)));
                    Assert.InRange(raisedAt, TimeSpan.FromMilliseconds(2450), TimeSpan.FromSeconds(10));
                }
                finally
                {
                    service.MaxInactivityPeriodElapsed -= onElapsed;
                    service.Stop(true);
                }
            }
        }

        [Fact]
        public void AStartThatRestoresAClearedStateTimesOutAfterThePeriodWithoutTouches()
        {
            var service = ServiceLocator.Resolve<IInactivityService>();
            using (var raised = new ManualResetEventSlim())
            {
                EventHandler onElapsed = (sender, args) => raised.Set();
                service.MaxInactivityPeriodElapsed += onElapsed;
                try
                {
                    // The service is stopped first and then started with the second argument true;
                    // the event must still arrive after 1000 ms with no touches.
                    service.Stop(true);
                    service.Start(TimeSpan.FromMilliseconds(1000), true);

                    Assert.True(raised.Wait(TimeSpan.FromSeconds(10)));
                }
                finally
                {
                    service.MaxInactivityPeriodElapsed -= onElapsed;
                    service.Stop(true);
                }
            }
        }
    }
}
