/*
 * Starts TouchActivity in a simulated phone and checks two Android services of the Core project
 * through it. One check is that a tap on a button reaches global touch subscribers as a start
 * event and then an end event. The other is that a page asking for landscape changes the
 * activity's requested orientation. TouchActivity registers the Android touch and orientation
 * services with DependencyService during OnCreate, so tests look them up only after StartPhone
 * returns.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidHost;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Droid;
using Elnobex.Mobile.Core.GlobalTouchService;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using MotionEvent = Android.Views.MotionEvent;
using PageOrientation = Elnobex.Mobile.Core.Pages.Orientation;

namespace Elnobex.Tests.Android
{
    public class CoreDroidTests
    {
        /// <summary>An activity in the form of the apps' MainActivity, handing its touches to the touch service.</summary>
        public class TouchActivity : FormsAppCompatActivity
        {
            /// <summary>
            /// The platform is initialised before the Android services are registered and the
            /// application is loaded, so the registrations and the page sit on an initialised
            /// Forms.
            /// </summary>
            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                Xamarin.Essentials.Platform.Init(this, savedInstanceState);
                Forms.Init(this, savedInstanceState);
                // The Core tests register their own phone services; these are the Android project's.
                DependencyService.Register<IGlobalTouchService, GlobalTouchService>();
                DependencyService.Register<IOrientationService, OrientationService>();
                // The tap test finds this button by its text, "Deliver".
                LoadApplication(new Xamarin.Forms.Application { MainPage = new ContentPage { Content = new Button { Text = "Deliver" } } });
            }

            public override bool DispatchTouchEvent(MotionEvent ev)
            {
                // The touch service sees each event before the activity dispatches it, whether or
                // not a view consumes it.
                GlobalTouchService.OnDispatchTouchEvent(ev);
                return base.DispatchTouchEvent(ev);
            }
        }

        /// <summary>
        /// Gives the test a ContentPageBase to call SetOrientation on.
        /// </summary>
        public class OrientedPage : ContentPageBase
        {
        }

        static HostSession StartPhone()
        {
            var session = new HostSession(new HostOptions { AppDataDirectory = Path.Combine(Path.GetTempPath(), "elnobex-touch-" + Guid.NewGuid()) });
            // The host creates the activity from its type name and runs its lifecycle, which
            // includes OnCreate and the service registrations.
            session.Start(typeof(TouchActivity).AssemblyQualifiedName, null);
            return session;
        }

        [Fact]
        public void ATapOnTheScreenReachesTheTouchSubscribersAsStartedThenEnded()
        {
            using var session = StartPhone();
            var touches = new List<GlobalTouchEventType>();
            DependencyService.Get<IGlobalTouchService>().Subscribe((sender, e) => touches.Add(((TouchEventArgs<GlobalTouchEvent>)e).EventData.Type));

            session.Send("tap Deliver");

            // A single tap is expected to give exactly these two events, started before ended,
            // with no other touch types.
            Assert.Equal(new[] { GlobalTouchEventType.TouchStarted, GlobalTouchEventType.TouchEnded }, touches);
        }

        [Fact]
        public void SetOrientationLandscapeTurnsTheActivityToLandscape()
        {
            using var session = StartPhone();
            var container = new Container();
            container.AddDefaultCoreBindings();
            ServiceLocator.SetContainer(container);

            // The page is created and SetOrientation is called on the UI thread. The assertion
            // straight after it relies on the activity's orientation already being set.
            PhoneHost.RunOnMainThread(() => new OrientedPage().SetOrientation(PageOrientation.Landscape));

            Assert.Equal(ScreenOrientation.Landscape, session.Activity.RequestedOrientation);
        }
    }
}
