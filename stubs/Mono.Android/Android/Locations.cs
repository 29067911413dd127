// Stand-in for Mono.Android's Android.Locations: the phone's location manager, fed with the GPS fixes the
// host receives (its `gps <lat> <lon>` line).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
	public enum Availability
	{
		OutOfService = 0,
		TemporarilyUnavailable = 1,
		Available = 2,
	}

	public enum Accuracy
	{
		NoRequirement = 0,
		Fine = 1,
		Coarse = 2,
		Low = 1,
		Medium = 2,
		High = 3,
	}

	public enum Power
	{
		NoRequirement = 0,
		Low = 1,
		Medium = 2,
		High = 3,
	}

	public interface ILocationListener : IJavaObject
	{
		void OnLocationChanged(Location location);

		void OnProviderDisabled(string provider);

		void OnProviderEnabled(string provider);

		void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
	}

	public class Location : Java.Lang.Object
	{
		public Location(string provider) => Provider = provider;

		public string Provider { get; set; }

		public double Latitude { get; set; }

		public double Longitude { get; set; }

		public double Altitude { get; set; }

		public float Accuracy { get; set; }

		/// <summary>
		/// Accuracy 0 counts as none here; on Android, setting any accuracy makes HasAccuracy true.
		/// </summary>
		public bool HasAccuracy => Accuracy > 0;

		public float Speed { get; set; }

		/// <summary>
		/// Fixed true here (HasBearing too, and HasAltitude is fixed false); Android reports
		/// whether the value was set.
		/// </summary>
		public bool HasSpeed => true;

		public float Bearing { get; set; }

		public bool HasBearing => true;

		public bool HasAltitude => false;

		public long Time { get; set; }
	}

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }

		public Power PowerRequirement { get; set; }

		public bool AltitudeRequired { get; set; }

		public bool BearingRequired { get; set; }

		public bool SpeedRequired { get; set; }

		public bool CostAllowed { get; set; }

		public Accuracy BearingAccuracy { get; set; }

		public Accuracy HorizontalAccuracy { get; set; }

		public Accuracy VerticalAccuracy { get; set; }

		public Accuracy SpeedAccuracy { get; set; }
	}

	/// <summary>
	/// Hands each fix the phone gets to the listeners registered for its provider, on the UI thread. GPS
	/// is on unless the host turns it off.
	/// </summary>
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";
		public const string PassiveProvider = "passive";
		public const string FusedProvider = "fused";

		readonly object gate = new object();
		readonly List<(string Provider, ILocationListener Listener)> listeners = new List<(string, ILocationListener)>();
		readonly Dictionary<string, Location> last = new Dictionary<string, Location>();
		bool gpsEnabled = true;

		internal LocationManager() { }

		public bool IsLocationEnabled => gpsEnabled;

		/// <summary>Turns the phone's GPS on or off (the user's location switch).</summary>
		public void SetGpsEnabled(bool enabled)
		{
			List<ILocationListener> targets;
			lock (gate)
			{
				gpsEnabled = enabled;
				targets = listeners.Where(l => l.Provider == GpsProvider).Select(l => l.Listener).ToList();
			}
			foreach (var listener in targets)
			{
				PhoneHost.Post(() =>
				{
					if (enabled)
						listener.OnProviderEnabled(GpsProvider);
					else
						listener.OnProviderDisabled(GpsProvider);
				});
			}
		}

		public IList<string> AllProviders => new List<string> { GpsProvider, NetworkProvider, PassiveProvider };

		public IList<string> GetProviders(bool enabledOnly) => enabledOnly && !gpsEnabled ? new List<string> { PassiveProvider } : AllProviders;

		public bool IsProviderEnabled(string provider) => provider == GpsProvider ? gpsEnabled : provider == NetworkProvider || provider == PassiveProvider;

		/// <summary>
		/// The criteria are ignored here, unlike Android, which picks a provider that meets them.
		/// </summary>
		public string GetBestProvider(Criteria criteria, bool enabledOnly) => !enabledOnly || gpsEnabled ? GpsProvider : null;

		public Location GetLastKnownLocation(string provider)
		{
			lock (gate)
				return last.TryGetValue(provider, out var l) ? l : null;
		}

		/// <summary>
		/// minTimeMs and minDistanceM are ignored here, so every reported fix reaches the listener;
		/// Android throttles fixes by them.
		/// </summary>
		public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
		{
			if (provider == null || listener == null)
				throw new Java.Lang.IllegalArgumentException("invalid provider or listener");
			lock (gate)
				listeners.Add((provider, listener));
		}

		/// <summary>
		/// The looper is ignored: callbacks run on the UI thread, not on the given looper as on
		/// Android.
		/// </summary>
		public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener, Looper looper)
			=> RequestLocationUpdates(provider, minTimeMs, minDistanceM, listener);

		public void RemoveUpdates(ILocationListener listener)
		{
			lock (gate)
				listeners.RemoveAll(l => l.Listener == listener);
		}

		internal void Report(Location location)
		{
			List<ILocationListener> targets;
			lock (gate)
			{
				if (location.Provider == GpsProvider && !gpsEnabled)
					return;
				last[location.Provider] = location;
				last[PassiveProvider] = location;
				targets = listeners.Where(l => l.Provider == location.Provider || l.Provider == PassiveProvider).Select(l => l.Listener).ToList();
			}
			foreach (var listener in targets)
				PhoneHost.Post(() => listener.OnLocationChanged(location));
		}
	}
}
