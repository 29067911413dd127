// Stand-in for Xamarin.Essentials' Android platform glue (Platform.Init and friends) and MainThread, over the
// phone's Mono.Android stand-in.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static Activity lastActivity;

        public static Context AppContext => Application.Context;

        /// <summary>The activity on screen; the one given to Init until the phone has one.</summary>
        public static Activity CurrentActivity => PhoneHost.CurrentActivity ?? lastActivity;

        /// <summary>
        /// Does nothing here; the real Init registers activity lifecycle callbacks to track the
        /// current activity.
        /// </summary>
        public static void Init(Application application)
        {
        }

        public static void Init(Activity activity, Bundle bundle)
        {
            lastActivity = activity;
        }

        /// <summary>
        /// Empty in this stub; the real method hands the grant results to the pending permission
        /// request so that its task can complete.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }
    }

    public static class MainThread
    {
        public static bool IsMainThread => PhoneHost.IsMainThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                PhoneHost.Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
            => InvokeOnMainThreadAsync(() =>
            {
                action();
                return true;
            });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            if (IsMainThread)
                return Task.FromResult(func());
            var tcs = new TaskCompletionSource<T>();
            PhoneHost.Post(() =>
            {
                try
                {
                    tcs.TrySetResult(func());
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync(async () =>
        {
            await funcTask().ConfigureAwait(false);
            return true;
        });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
                return funcTask();
            var tcs = new TaskCompletionSource<T>();
            PhoneHost.Post(async () =>
            {
                try
                {
                    tcs.TrySetResult(await funcTask());
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }
    }
}
