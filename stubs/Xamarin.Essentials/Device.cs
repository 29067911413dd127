// Stand-in for Xamarin.Essentials AppInfo, Battery, Permissions, Geolocation and Location on the phone:
// read from the running app's assembly and from the phone's Mono.Android stand-in (permissions answered
// as the phone's user answers them, GPS fixes from the host).
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static PackageInfo Info => PhoneHost.PackageManager.GetPackageInfo(PhoneHost.PackageName, 0);

        public static string PackageName => PhoneHost.PackageName;

        /// <summary>
        /// The real AppInfo.Name reads the app's label from the Android package manager; this stub
        /// gives the running assembly's name, or the package name when there is no assembly.
        /// </summary>
        public static string Name => PhoneHost.AppAssembly?.GetName().Name ?? PhoneHost.PackageName;

        public static string VersionString => Info.VersionName;

        public static Version Version => Version.TryParse(VersionString, out var v) ? v : new Version(0, 0);

        public static string BuildString => Info.LongVersionCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public enum BatteryState { Unknown, Charging, Discharging, Full, NotCharging, NotPresent }

    public enum BatteryPowerSource { Unknown, Battery, AC, Usb, Wireless }

    public static class Battery
    {
        /// <summary>From 0 to 1; the host may set another reading.</summary>
        public static double ChargeLevel { get; set; } = 1.0;

        public static BatteryState State { get; set; } = BatteryState.Full;

        public static BatteryPowerSource PowerSource { get; set; } = BatteryPowerSource.AC;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().ShouldShowRationale();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();

            public abstract bool ShouldShowRationale();

            public abstract void EnsureDeclared();
        }

        /// <summary>A permission made of Android runtime permissions; the phone grants what is asked.</summary>
        public abstract class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];

            PermissionStatus Status()
            {
                foreach (var (permission, _) in RequiredPermissions)
                {
                    if (Android.App.Application.Context.CheckSelfPermission(permission) != Permission.Granted)
                        return PermissionStatus.Denied;
                }
                return PermissionStatus.Granted;
            }

            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(Status());

            public override Task<PermissionStatus> RequestAsync()
            {
                foreach (var (permission, _) in RequiredPermissions)
                    PhoneHost.AskUser(permission);
                return Task.FromResult(Status());
            }

            public override bool ShouldShowRationale()
            {
                foreach (var (permission, _) in RequiredPermissions)
                {
                    if (Platform.CurrentActivity?.ShouldShowRequestPermissionRationale(permission) == true)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Empty in this stub. The real Android method throws when a required permission is not
            /// declared in the app manifest, and the real check and request methods call it first.
            /// </summary>
            public override void EnsureDeclared() { }
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
            {
                (Android.Manifest.Permission.AccessCoarseLocation, true),
                (Android.Manifest.Permission.AccessFineLocation, true),
            };
        }

        public class StorageRead : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
            {
                (Android.Manifest.Permission.ReadExternalStorage, true),
            };
        }

        public class LocationAlways : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
            {
                (Android.Manifest.Permission.AccessCoarseLocation, true),
                (Android.Manifest.Permission.AccessFineLocation, true),
                (Android.Manifest.Permission.AccessBackgroundLocation, true),
            };
        }
    }

    public class Location
    {
        public Location() { }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public Location(double latitude, double longitude, DateTimeOffset timestamp) : this(latitude, longitude) => Timestamp = timestamp;

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Altitude { get; set; }

        public double? Accuracy { get; set; }

        public double? VerticalAccuracy { get; set; }

        public double? Speed { get; set; }

        public double? Course { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public bool IsFromMockProvider { get; set; }

        /// <summary>
        /// Altitude and the mock-provider flag stay unset in this stub. The real Android conversion
        /// copies them from the platform location when it has them.
        /// </summary>
        internal static Location From(Android.Locations.Location l) => l == null ? null : new Location(l.Latitude, l.Longitude, DateTimeOffset.FromUnixTimeMilliseconds(l.Time))
        {
            Accuracy = l.HasAccuracy ? l.Accuracy : (double?)null,
            Speed = l.HasSpeed ? l.Speed : (double?)null,
            Course = l.HasBearing ? l.Bearing : (double?)null,
        };

        public override string ToString() => $"Latitude: {Latitude}, Longitude: {Longitude}";
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest() { }

        public GeolocationRequest(GeolocationAccuracy accuracy) => DesiredAccuracy = accuracy;

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) : this(accuracy) => Timeout = timeout;

        public GeolocationAccuracy DesiredAccuracy { get; set; } = GeolocationAccuracy.Default;

        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
            => Task.FromResult(Location.From(PhoneHost.LocationManager.GetLastKnownLocation(Android.Locations.LocationManager.GpsProvider)));

        public static Task<Location> GetLocationAsync() => GetLocationAsync(new GeolocationRequest(), CancellationToken.None);

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => GetLocationAsync(request, CancellationToken.None);

        /// <summary>The next GPS fix; with none before the request's timeout, null. No timeout waits until cancelled.</summary>
        public static async Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            // Unlike the real method, this one does not check the location permission first and
            // does not use DesiredAccuracy to choose a provider; it only listens to GPS.
            var manager = PhoneHost.LocationManager;
            if (!manager.IsProviderEnabled(Android.Locations.LocationManager.GpsProvider))
                throw new FeatureNotEnabledException("Location services are not enabled on device.");
            var listener = new SingleFix();
            manager.RequestLocationUpdates(Android.Locations.LocationManager.GpsProvider, 0, 0, listener);
            try
            {
                var timeout = request.Timeout > TimeSpan.Zero ? Task.Delay(request.Timeout, cancelToken) : Task.Delay(System.Threading.Timeout.Infinite, cancelToken);
                var done = await Task.WhenAny(listener.Fix.Task, timeout).ConfigureAwait(false);
                cancelToken.ThrowIfCancellationRequested();
                return done == listener.Fix.Task ? Location.From(listener.Fix.Task.Result) : null;
            }
            finally
            {
                manager.RemoveUpdates(listener);
            }
        }

        sealed class SingleFix : Java.Lang.Object, Android.Locations.ILocationListener
        {
            public TaskCompletionSource<Android.Locations.Location> Fix { get; } = new TaskCompletionSource<Android.Locations.Location>();

            public void OnLocationChanged(Android.Locations.Location location) => Fix.TrySetResult(location);

            public void OnProviderDisabled(string provider) { }

            public void OnProviderEnabled(string provider) { }

            public void OnStatusChanged(string provider, [GeneratedEnum] Android.Locations.Availability status, Android.OS.Bundle extras) { }
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }
}
