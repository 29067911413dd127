/*
 * Android implementation of IPlatformTracking, registered with Xamarin.Forms DependencyService by
 * the assembly attribute. The static Init must supply a Context before construction.
 * InitializeTracking stores the parameters, checks hardware features and location permissions, and
 * prompts to turn GPS on if it is off. Availability reports those checks. StartListening and
 * StopListening drive tracking through a ServiceController. GpsStatusListener is a one-shot
 * listener that runs a callback on its first location or provider-enabled event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Models;
using LocationManager = Android.Locations.LocationManager;
using Xamarin.Forms;
using AlertDialog = Android.App.AlertDialog;
using Object = Java.Lang.Object;

[assembly: Dependency(typeof(Elnobex.Mobile.Tracking.Droid.PlatformTrackingDroid))]

namespace Elnobex.Mobile.Tracking.Droid
{
    public partial class PlatformTrackingDroid : IPlatformTracking
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Static and shared by every instance; Init must set it before any instance is
        /// constructed, because the constructor dereferences it at once.
        /// </summary>
        private static Context _context;
        private readonly LocationManager _locationManager;
        /// <summary>
        /// Set by InitializeTracking and passed to the service by StartListening, so tracking must
        /// be initialised before listening starts.
        /// </summary>
        private PlatformTrackingParms _trackingParms;
        /// <summary>
        /// These three flags are written only by InitializeTracking and are not refreshed
        /// afterwards, so a permission granted later shows in Availability only after another
        /// InitializeTracking call.
        /// </summary>
        private bool _initialized;
        private bool _hardwareAvailable;
        private bool _permissionAvailable;
        private readonly IPermissionsLogger _permissionsLogger;
        private readonly List<string> _permissions = new List<string>();
        private readonly List<string> _features = new List<string>();

        public PlatformTrackingDroid()
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            _permissions.Add(Manifest.Permission.AccessCoarseLocation);
            _permissions.Add(Manifest.Permission.AccessFineLocation);
            _features.Add(PackageManager.FeatureLocation);
            _features.Add(PackageManager.FeatureLocationGps);
            _permissionsLogger = IoC.ServiceLocator.Resolve<IPermissionsLogger>();
            _locationManager = (LocationManager)_context.GetSystemService(Context.LocationService);
        }

        public static void Init(Context context)
        {
            _context = context;
        }

        public TrackingAvailabilty Availability
        {
            get
            {
                // Checks run in a fixed order and the first failure wins: with both hardware and
                // permission missing, the result is UnavailableHardware, not PermissionRequired.
                if (!_initialized)
                {
                    return TrackingAvailabilty.Unknown;
                }
                if (!_hardwareAvailable)
                {
                    return TrackingAvailabilty.UnavailableHardware;
                }
                if (!_permissionAvailable)
                {
                    return TrackingAvailabilty.PermissionRequired;
                }
                return TrackingAvailabilty.Available;
            }
        }

        public bool IsListening { get; set; }

        /* Use this to initialize location services & check permissions, but do not actually track location upddates
         Checks hardware first, then location permissions, then GPS service */
        public void InitializeTracking(PlatformTrackingParms parms)
        {
            _logger.LogMessage(LogLevel.DEBUG, nameof(InitializeTracking));
            _initialized = true;
            _trackingParms = parms;
            _hardwareAvailable = CheckHardwareAvailable();
            _permissionAvailable = CheckPermissionAvailable();
            // The GPS check sets no flag, so a disabled GPS provider still leaves Availability as
            // Available.
            CheckLocationServices();
            // The callback fires only when both hardware and permissions are present. A declined
            // GPS prompt does not block it, because the dialog is not awaited.
            if (Availability == TrackingAvailabilty.Available)
            {
                parms.OnTrackingInitialised?.Invoke();
            }
        }

        private bool CheckHardwareAvailable()
        {
            _logger.LogMessage(LogLevel.DEBUG, nameof(CheckHardwareAvailable));
            // Both the general location feature and GPS must be present; the loop stops at the
            // first missing one, so only that feature is logged.
            foreach (var feature in _features)
            {
                if (!_context.PackageManager.HasSystemFeature(feature))
                {
                    _logger.LogMessage(LogLevel.DEBUG, $"{feature} not found.");
                    return false;
                }
            }
            return true;
        }

        private bool CheckPermissionAvailable()
        {
            // Coarse and fine location must both be granted already; this only reads the current
            // state and never asks the user.
            var permissionsNotGranted = _permissions
                .Where(permission => ContextCompat.CheckSelfPermission(_context, permission) != Permission.Granted).ToList();
            return permissionsNotGranted.Count == 0;
        }

        private void CheckLocationServices()
        {
            _logger.LogMessage(LogLevel.DEBUG, nameof(CheckLocationServices));
            // Only the GPS provider is tested, so network location being on does not suppress the
            // prompt.
            if (!_locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                _logger.LogMessage(LogLevel.DEBUG, "Location services disabled.");
                var alert = new AlertDialog.Builder(_context);
                alert.SetMessage("Turn on GPS?");
                // Not cancelable, so the user must press Yes, which calls ShowLocationSettings, or
                // No, which does nothing.
                alert.SetCancelable(false);
                alert.SetPositiveButton("Yes", (sender, e) => ShowLocationSettings());
                alert.SetNegativeButton("No", (sender, e) => { });
                alert.Show();
            }

            // Runs whether or not the dialog was shown.
            _permissionsLogger.LogPermissions();
        }

        /* Use this to track location updates*/
        public void StartListening()
        {
            _logger.LogMessage(LogLevel.DEBUG, nameof(StartListening));
            StartService();
            // The flag is set only after StartService returns, so if that call throws, IsListening
            // stays unchanged.
            IsListening = true;
        }

        private void StartService()
        {
            var serviceController = new ServiceController(_context);
            serviceController.StartService(_trackingParms);
        }

        public void StopListening()
        {
            _logger.LogMessage(LogLevel.DEBUG, nameof(StopListening));
            // Each call builds its own ServiceController; none is kept between StartListening and
            // StopListening.
            var serviceController = new ServiceController(_context);
            serviceController.StopService();
            IsListening = false;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so Android can hold and call it as a Java location
        /// listener.
        /// </summary>
        private class GpsStatusListener : Object, ILocationListener
        {
            private readonly LocationManager _locationManager;
            private readonly Action _onTrackingInitialized;

            public GpsStatusListener(LocationManager locationManager, Action onTrackingInitialized)
            {
                _locationManager = locationManager ?? throw new ArgumentNullException(nameof(locationManager));
                _onTrackingInitialized = onTrackingInitialized ?? throw new ArgumentNullException(nameof(onTrackingInitialized));
            }

            public void OnLocationChanged(Location location)
            {
                OnTrackingAvailable();
            }

            public void OnProviderDisabled(string provider)
            {
                /* Ignore, just to implement the interface */
            }

            public void OnProviderEnabled(string provider)
            {
                OnTrackingAvailable();
            }

            public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
            {
                /* Ignore, just to implement the interface */
            }

            /// <summary>
            /// Runs the callback and then unregisters this listener, so the first location fix or
            /// provider-enabled event triggers it and later updates stop reaching it.
            /// </summary>
            private void OnTrackingAvailable()
            {
                _onTrackingInitialized?.Invoke();
                _locationManager.RemoveUpdates(this);
            }
        }
    }
}
