// Stand-in for Xamarin.Essentials: the device and network facts of the phone, answered by the
// host that runs the app (AndroidHost sets them; the defaults describe an idle Android phone).
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public enum DeviceType { Unknown, Physical, Virtual }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public enum ConnectionProfile { Unknown, Bluetooth, Cellular, Ethernet, WiFi }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Create(string name) => new DevicePlatform(name);

        public override string ToString() => name ?? string.Empty;

        public override bool Equals(object obj) => obj is DevicePlatform other && name == other.name;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        static string name;

        /// <summary>The name the user gave the phone; Android falls back to the model.</summary>
        public static string Name { get => name ?? Model; set => name = value; }

        public static string Model { get => Android.OS.Build.Model; set => Android.OS.Build.Model = value; }

        public static string Manufacturer { get => Android.OS.Build.Manufacturer; set => Android.OS.Build.Manufacturer = value; }

        public static string VersionString { get; set; } = Android.OS.Build.VERSION.Release;

        public static System.Version Version => System.Version.TryParse(VersionString.Contains(".") ? VersionString : VersionString + ".0", out var v) ? v : new System.Version(0, 0);

        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;

        /// <summary>
        /// Fixed at Virtual unless the host sets it. The real property is read-only and works out
        /// from the phone itself whether it is an emulator.
        /// </summary>
        public static DeviceType DeviceType { get; set; } = DeviceType.Virtual;
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles { get; set; } = new[] { ConnectionProfile.WiFi };
    }
}
