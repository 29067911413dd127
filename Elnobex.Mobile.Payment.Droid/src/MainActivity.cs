/*
 * Android launcher activity that reads the caller name, a data id and a culture from the launching
 * intent, then starts or resumes a payment flow for that id. OnCreate first sets up
 * Xamarin.Essentials, Forms and a process-wide IoC container, then the locale, then the permission
 * check; the locale step resolves its service through ServiceLocator, so the container must be
 * built first. A SmartPOD caller must hold the content-provider permission before InitFlow runs.
 * If the permission is denied, a Retry dialog repeats the check. When the flow completes, the
 * activity returns Result.Ok and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.IO;
using Elnobex.Mobile.Device;
using Elnobex.Mobile.Device.Droid;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Localisation.Droid;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Logging.Droid;
using Elnobex.Mobile.Ui.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ContainerExtensions = Elnobex.Mobile.Device.ContainerExtensions;

namespace Elnobex.Mobile.Payment.Droid
{
    /// <summary>
    /// Handling ScreenSize and Orientation changes here means rotation does not recreate the
    /// activity, so OnCreate and the payment flow are not re-run.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [Activity(Label = "Elnobex Payment Module", Theme = "@style/MainTheme.Splash", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Only SmartPOD callers are checked for this permission; other callers skip the request.
        /// </summary>
        private const string SmartPodContentProviderPermission = "com.elnobex.smartpod.permission.MOBILE_PAYMENTS";
        /// <summary>
        /// OnRequestPermissionsResult handles only this code and passes any other code to the base
        /// class.
        /// </summary>
        private const int PermissionRequestCode = 1001;
        /// <summary>
        /// Static, so the container outlives activity instances in the same process and
        /// InitializeIocContainer builds it once.
        /// </summary>
        private static IContainer _container;
        private string _callingApplication;
        private string _dataId;
        private string _cultureName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Replaces the splash theme from the attribute before base.OnCreate inflates any
            // views.
            SetTheme(Resource.Style.MainTheme);
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            _callingApplication = Intent?.Extras?.GetString("CallingApplication");
            _dataId = Intent?.Extras?.GetString("DataId");
            // With no extras, caller and data id stay null, which leads InitFlow to the error
            // page, and the culture falls back to en-GB.
            _cultureName = Intent?.Extras?.GetString("CultureName") ?? "en-GB";

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            InitializeIocContainer();
            AppCentreLogger.Init(Application, this, "APP_CENTER_SECRET_PLACEHOLDER");
            SetLocale();

            CheckForPermissionsAndInitFlow();
        }

        private static void InitializeIocContainer()
        {
            // Avoids rebuilding the bindings when a new activity instance starts in a process that
            // already has them.
            if (_container != null)
                return;
            _container = new Elnobex.Mobile.IocContainer.IoC.Container();
            _container.AddDefaultLoggingBindings();
            _container.AddDefaultLocalisationBindings();
            _container.AddDefaultDeviceBindings();
            _container.AddDefaultPaymentBindings();

            // These must come last as they will override whatever was set in the injections above.
            _container.RemoveBinding<ILogger>();
            // The lambdas run at resolve time, so DependencyService is queried only after
            // Forms.Init has run in OnCreate.
            _container.BindToSingleton<ILogger>(() => DependencyService.Get<SmartPodLogger>());
            _container.BindToSingleton<IPaymentDataProvider>(() => DependencyService.Get<SmartPodPaymentDataProvider>());

            ServiceLocator.SetContainer(_container);
        }

        private void CheckForPermissionsAndInitFlow()
        {
            var missingPermissions = new List<string>();
            if (_callingApplication == "SmartPOD" &&
                ContextCompat.CheckSelfPermission(this, SmartPodContentProviderPermission) != Permission.Granted)
            {
                missingPermissions.Add(SmartPodContentProviderPermission);
            }

            if (missingPermissions.Any())
            {
                ActivityCompat.RequestPermissions(this, missingPermissions.ToArray(), PermissionRequestCode);
            }
            else
            {
                InitFlow();
            }
        }

        private void SetLocale()
        {
            // Intent cultures may use underscores, so "fr_FR" becomes "fr-FR" before being parsed.
            var cultureInfo = new System.Globalization.CultureInfo(_cultureName.Replace("_", "-"));
            var localisationService = ServiceLocator.Resolve<ILocalise>();
            localisationService.SetLocale(cultureInfo);
        }

        private void InitFlow()
        {
            LoadApplication(new App());

            var paymentFlow = ServiceLocator.Resolve<IPaymentFlow>();
            // A flow starts only when there is a data id and the caller is SmartPOD or
            // "[DebugSession]". The debug caller never reaches the permission request, because the
            // check only applies to SmartPOD.
            if (!string.IsNullOrWhiteSpace(_dataId) && (_callingApplication == "[DebugSession]" || _callingApplication == "SmartPOD"))
            {
                // OnPaymentFlowComplete is passed as the completion callback that ends the
                // activity.
                paymentFlow.StartOrResumePaymentFlowAsync(_dataId, OnPaymentFlowComplete);
            }
            else
            {
                paymentFlow.DisplayErrorPageAsync(OnPaymentFlowComplete);
            }
        }

        public void RetryMissingPermissionsAlertHandler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            CheckForPermissionsAndInitFlow();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwards the result so that permission requests made through Xamarin.Essentials also
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == PermissionRequestCode)
            {
                // Treats an empty result array the same as a denial.
                if (grantResults.Length == 0 || grantResults.Any(x => x == Permission.Denied))
                {
                    new AlertDialog.Builder(this)
                        .SetTitle("Error")
                        .SetMessage("Please verify that SmartPOD is installed and that you have granted the permissions required to use the payments module.")
                        .SetPositiveButton("Retry", RetryMissingPermissionsAlertHandler)
                        .Show();
                }
                else
                {
                    InitFlow();
                }
            }
            else
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void OnPaymentFlowComplete()
        {
            // Reports success to the app that launched this activity, then closes it.
            SetResult(Result.Ok);
            Finish();
        }
    }
}
