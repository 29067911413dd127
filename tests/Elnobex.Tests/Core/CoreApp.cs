using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.GlobalTouchService;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Internals;
using Xunit;

namespace Elnobex.Tests.Core
{
    /// <summary>
    /// One AppBase for the Core tests, built on the phone stand-in's UI thread as the platform
    /// builds it, with the common pages' bootstrapper processed as the SmartFlow app does.
    /// </summary>
    public sealed class CoreApp : IDisposable
    {
        private readonly CoreActivity _activity;

        public CoreApp()
        {
            var phone = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
            var files = Path.Combine(phone, "files");
            Directory.CreateDirectory(files);
            PhoneHost.AppDataDirectory = phone;
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);

            ClearAppState();
            _activity = (CoreActivity)PhoneHost.LaunchActivity(typeof(CoreActivity), null);
            App = (AppBase)_activity.FormsApplication;

            UI.Run(() =>
            {
                App.ProcessBootstrapper(new Elnobex.Mobile.CommonPages.Bootstrapper());
                App.PageFactory.RegisterTemplate<TitleTemplate>(TitleTemplate.Id);
                App.NavigationService.SetMainPage(new ContentPage { Title = "Home" });
                // As a renderer would, so alerts reach the screen.
                App.MainPage.IsPlatformEnabled = true;
            });
        }

        public AppBase App { get; private set; }

        public PhoneTouchService Touch => (PhoneTouchService)DependencyService.Get<IGlobalTouchService>();

        public void Dispose()
        {
            UI.Run(() => _activity.Finish());
            ClearAppState();
            Application.Current = null;
        }

        /// <summary>
        /// AppBase keeps its container and opened databases per process; cleared so that each app
        /// started in the test run builds its own, as a new process would.
        /// </summary>
        private static void ClearAppState()
        {
            typeof(AppBase).GetProperty("Container", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(AppBase).GetField("_dataServicesInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }
    }

    /// <summary>The launcher activity, in the form of the apps' MainActivity classes.</summary>
    public class CoreActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            // The phone's touch and orientation services, which the Android project provides.
            DependencyService.Register<IGlobalTouchService, PhoneTouchService>();
            DependencyService.Register<IOrientationService, PhoneOrientationService>();
            LoadApplication(new AppBase());
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<CoreApp>
    {
    }

    /// <summary>Runs code on the phone's UI thread and waits for it, awaits included.</summary>
    public static class UI
    {
        public static void Run(Action action) => PhoneHost.RunOnMainThread(action);

        public static void Run(Func<Task> action) => Run<bool>(async () => { await action(); return true; });

        public static T Run<T>(Func<Task<T>> action)
        {
            var done = new TaskCompletionSource<T>();
            PhoneHost.Post(async () =>
            {
                try
                {
                    done.SetResult(await action());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            if (!done.Task.Wait(TimeSpan.FromSeconds(20)))
                throw new TimeoutException("The UI thread did not finish.");
            return done.Task.GetAwaiter().GetResult();
        }
    }

    /// <summary>The phone's touch events, as the Android project's service raises them.</summary>
    public class PhoneTouchService : AbstractGlobalTouchService<GlobalTouchEvent>
    {
        public void Touch() => OnNativeGlobalTouchEvent(new GlobalTouchEvent(GlobalTouchEventType.TouchStarted, new Point(10, 10)));

        protected override void OnNativeGlobalTouchEvent(GlobalTouchEvent ev) => Invoke(ev);
    }

    public class PhoneOrientationService : IOrientationService
    {
        public void SetLandscape()
        {
        }

        public void SetPortrait()
        {
        }

        public void SetLandscapeOrPortrait()
        {
        }
    }

    /// <summary>A template with a named label and layout, as the apps' XAML templates have.</summary>
    public class TitleTemplate : ContentView
    {
        public const string Id = "CoreTestTitle";

        public TitleTemplate()
        {
            Title = new Label();
            Body = new StackLayout();
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("Title", Title);
            NameScope.GetNameScope(this).RegisterName("Body", Body);
            Content = new StackLayout { Children = { Title, Body } };
        }

        public Label Title { get; }

        public StackLayout Body { get; }
    }
}
