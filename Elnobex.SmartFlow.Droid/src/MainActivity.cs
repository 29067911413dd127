/*
 * Starts the Android app by initialising the platform libraries and the shared Forms app in a set
 * order. It gives the foreground services their notification texts and tap intent. It then
 * forwards to shared code the touches, permission results and new intents the activity receives.
 * Notification taps reach OnNewIntent, which passes the intent to the platform notification
 * service.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Elnobex.Mobile.BackgroundTasks.Droid;
using Elnobex.Mobile.Barcode.Droid;
using Elnobex.Mobile.Core.Droid;
using Elnobex.Mobile.Logging.Droid;
using Elnobex.Mobile.Tracking.Droid;
using Elnobex.SmartFlow.Droid.VehicleNavigation;
using Elnobex.SmartFlow.Droid.VehiclePlatform;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Elnobex.SmartFlow.Droid
{
    /// <summary>
    /// SingleTop lets a notification tap reuse this activity and arrive in OnNewIntent. The listed
    /// configuration changes keep a rotation from recreating the activity and rerunning OnCreate.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Activity(Label = "SmartFlow", Theme = "@style/MainTheme.Splash", MainLauncher = true, LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        private const string AppName = "SmartFlow";
        private const string NotificationChannelId = "SmartFlow";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Essentials and Forms are initialised before anything below uses them, and Forms must
            // be ready before LoadApplication.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            AppCentreLogger.Init(Application, this, "APP_CENTER_SECRET_PLACEHOLDER");
            NativeBarcodeScanner.Init(Application);
            PlatformTrackingDroid.Init(this);
            // The notification settings are set before App is created, so they are in place before
            // the loaded app can start any of these services.
            SetNotificationSettings();

            LoadApplication(new App());

            TomTomClient.Init(this);
        }

        /// <summary>
        /// The foreground services show these in their notification; a tap brings the app back.
        /// </summary>
        private void SetNotificationSettings()
        {
            // One immutable intent with request code 0 serves all three services. It carries no
            // UserInfo extras, so a tap on these notifications reaches OnNewIntent but raises no
            // notification event there.
            var pendingIntent = PendingIntent.GetActivity(this, 0, new Intent(this, typeof(MainActivity)), PendingIntentFlags.Immutable);

            // The three services share one channel id and one channel name.
            TrackingService.NotificationChannelId = NotificationChannelId;
            TrackingService.NotificationChannelName = AppName;
            TrackingService.NotificationTitle = AppName;
            TrackingService.NotificationText = "Tracking your location";
            TrackingService.NotificationIntent = pendingIntent;

            VehiclePlatformService.NotificationChannelId = NotificationChannelId;
            VehiclePlatformService.NotificationChannelName = AppName;
            VehiclePlatformService.NotificationTitle = AppName;
            VehiclePlatformService.NotificationText = "Connected to the vehicle";
            VehiclePlatformService.NotificationIntent = pendingIntent;

            BackgroundTaskServiceAndroid.NotificationChannelId = NotificationChannelId;
            BackgroundTaskServiceAndroid.NotificationChannelName = AppName;
            BackgroundTaskServiceAndroid.NotificationTitle = AppName;
            BackgroundTaskServiceAndroid.NotificationText = "Checking for updates";
            BackgroundTaskServiceAndroid.NotificationIntent = pendingIntent;
        }

        /// <summary>
        /// A tapped notification brings the running app back with the notification in the intent.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            (DependencyService.Get<SmartFlow.Notifications.IPlatformNotificationService>() as Notifications.PlatformNotificationService)?.Open(intent);
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Every touch on the screen counts as activity for the inactivity service.
            GlobalTouchService.OnDispatchTouchEvent(ev);
            // The base call still delivers the touch to the views.
            return base.DispatchTouchEvent(ev);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Essentials needs the result forwarded to finish its own pending permission requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
