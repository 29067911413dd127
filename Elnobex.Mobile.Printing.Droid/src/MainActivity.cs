/*
 * Launches the printing module from an intent sent by a calling app. It reads the caller's name,
 * cultures, data id and pairing flag from the intent extras, and builds the shared IoC container
 * once. It then sets locales and requests the Bluetooth and location permissions. When the caller
 * is SmartPOD, it also checks that its content-provider permission has been granted. Only after
 * that check passes does it load the Forms app and start a pair-printer, print-receipt or error
 * flow. Each of these flows finishes the activity with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Localisation.Droid;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Logging.Droid;
using Elnobex.Mobile.Printing.Helpers;
using Elnobex.Mobile.Printing.Interface;
using Elnobex.Mobile.Printing.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using XamarinAndroidApp = Android.App.Application;

namespace Elnobex.Mobile.Printing.Droid
{
    [ExcludeFromCodeCoverage]
    [Activity(Label = "Elnobex Printing Module",
        Theme = "@style/MainTheme.Splash",
        MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        private readonly string[] _permissions =
        {
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation,
            Android.Manifest.Permission.Bluetooth,
            Android.Manifest.Permission.BluetoothAdmin,
            Android.Manifest.Permission.BluetoothPrivileged
        };

        private const string SmartPodContentProviderPermission = "com.elnobex.smartpod.permission.MOBILE_PRINTING";
        private const int PermissionRequestCode = 1001;
        /// <summary>
        /// Static, so it outlives activity instances and is built only once per process.
        /// </summary>
        private static IContainer _container;
        private string _callingApplication, _cultureName, _receiptCultureName, _dataId;
        private bool _pairDevice;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            SetTheme(Resource.Style.MainTheme);
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            _callingApplication = Intent?.Extras?.GetString("CallingApplication");
            // The GetString default covers a missing key. The trailing "en-GB" covers a missing
            // intent or extras bundle.
            _cultureName = Intent?.Extras?.GetString("CultureName", "en-GB") ?? "en-GB";
            _receiptCultureName = Intent?.Extras?.GetString("ReceiptCultureName") ?? "en";
            _dataId = Intent?.Extras?.GetString("DataId");
            // GetBoolean yields false when the key is absent.
            _pairDevice = Intent?.Extras?.GetBoolean("PairDevice") ?? false;

            Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            // Must come before SetLocale, because SetLocale resolves ILocalise through the
            // ServiceLocator this call configures.
            InitializeIocContainer();
            AppCentreLogger.Init(base.Application, this, "YOUR-APPCENTER-SECRET");
            SetLocale();
            RequestRuntimePermissions();
            // The Bluetooth and location request above is not awaited, so the flow can start while
            // that request is still pending.
            CheckForPermissionsAndInitFlow();
        }

        private static void InitializeIocContainer()
        {
            // Keeps the existing bindings when the activity is recreated in the same process.
            if (_container != null)
                return;
            _container = new Container();
            _container.AddDefaultLoggingBindings();
            _container.AddDefaultLocalisationBindings();
            _container.AddDefaultPrintingBindings();
            // Drops the default logger binding so the SmartPod logger below is the one bound to
            // ILogger.
            _container.RemoveBinding<ILogger>();
            _container.BindToSingleton<ILogger>(() => DependencyService.Get<SmartPodLogger>());
            _container.BindToSingleton<IPrintingDataProvider>(() => DependencyService.Get<SmartPodPrintingDataProvider>());
            ServiceLocator.SetContainer(_container);
        }

        private void CheckForPermissionsAndInitFlow()
        {
            var requiredPermissions = new List<string>();
            // Only SmartPOD callers need the content-provider permission. For any other caller the
            // list stays empty and InitFlow runs at once.
            if (_callingApplication == "SmartPOD" && ContextCompat.CheckSelfPermission(this, SmartPodContentProviderPermission) != Permission.Granted)
                requiredPermissions.Add(SmartPodContentProviderPermission);
            if (requiredPermissions.Any())
                ActivityCompat.RequestPermissions(this, requiredPermissions.ToArray(), PermissionRequestCode);
            else InitFlow();
        }

        private void RequestRuntimePermissions()
        {
            // Runtime permission requests exist only from API 23. On older versions the manifest
            // grants them at install.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                return;
            // Request code 0 does not match PermissionRequestCode, so its result goes to the base
            // handler.
            RequestPermissions(_permissions, 0);
        }

        private void SetLocale()
        {
            // Accepts Android-style names, so "en_GB" becomes "en-GB" before CultureInfo parses
            // it.
            LocaleHelper.DefaultUICultureInfo = new CultureInfo(_cultureName.Replace("_", "-"));
            LocaleHelper.TrySetReceiptCultureInfo(_receiptCultureName);
            ServiceLocator.Resolve<ILocalise>().SetLocale(LocaleHelper.DefaultUICultureInfo);
        }

        private void InitFlow()
        {
            LoadApplication(new App());
            var printingFlow = ServiceLocator.Resolve<IPrintingFlow>();
            // The print and pair flows start only when a data id is present and the caller is
            // "[DebugSession]" or "SmartPOD". Every other case shows the error page.
            if (!string.IsNullOrWhiteSpace(_dataId) && (_callingApplication == "[DebugSession]" || _callingApplication == "SmartPOD"))
            {
                if (_pairDevice) printingFlow.StartPairPrinterFlowAsync(_dataId, OnPrintingFlowComplete);
                else printingFlow.StartPrintReceiptFlowAsync(_dataId, OnPrintingFlowComplete);
                return;
            }
            printingFlow.DisplayErrorPageAsync(OnPrintingFlowComplete);
        }

        /// <summary>
        /// Wired to the Retry button of the denial dialog. It reruns the SmartPOD permission check,
        /// which prompts again or starts the flow.
        /// </summary>
        public void RetryMissingPermissionsAlertHandler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            CheckForPermissionsAndInitFlow();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == PermissionRequestCode)
            {
                // An empty result array, as when the request is interrupted, counts as a denial
                // just like any denied entry.
                if (!grantResults.Any() || grantResults.Any(x => x == Permission.Denied))
                {
                    new AlertDialog.Builder(this)
                        .SetTitle("Error")
                        .SetMessage(
                            "Please verify that SmartPOD is installed and that you have granted the permissions required to use the printing module.")
                        .SetPositiveButton("Retry", RetryMissingPermissionsAlertHandler)
                        .Show();
                    return;
                }

                // permissions have been granted, so start the flow
                InitFlow();
            }
            else
            {
                // Results for other codes, such as the code 0 request, go to the base class.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        /// <summary>
        /// Passed as the completion callback to every flow started in InitFlow. It always reports
        /// Result.Ok and then closes the activity.
        /// </summary>
        public void OnPrintingFlowComplete()
        {
            // send a print result up to smartpod
            SetResult(Result.Ok);

            // We need to close off our current app instance once we deliver our call back to smartpod
            Finish();
        }
    }
}
