// Stand-in for the TomTom navigation app on a TomTom device (maker "TomTom", e.g. ANDROIDHOST_DEVICE="TomTom
// Hub"), a plain stand-in. Apps reach it through its NavApp SDK (032): NavAppClientFactory.make answers a client
// of the app on such a device and fails on any other phone, where the app is missing. The client makes vehicle
// profiles and takes one to plan routes with: it keeps the profile, reports it, and reads it back to the app's
// listener. Routes to a destination are asked for with a VIEW intent, which the phone shows as started.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using Com.Tomtom.Navapp;

namespace AndroidHost
{
	sealed class NavigationApp
	{
		const string ClientFactory = "com/tomtom/navapp/NavAppClientFactory";

		readonly Action<string> report;

		public NavigationApp(Action<string> report)
		{
			this.report = report;
			JavaServices.Classes[ClientFactory] = Factory;
		}

		public void Detach() => JavaServices.Classes.TryRemove(ClientFactory, out _);

		object Factory(string method, Java.Interop.IJavaPeerable self, object[] arguments)
		{
			if (method != "make")
				return null;
			if (!string.Equals(Android.OS.Build.Manufacturer, "TomTom", StringComparison.OrdinalIgnoreCase))
				throw new Java.Lang.IllegalStateException("The TomTom navigation app is not installed.");
			return new Client(report);
		}

		sealed class Client : Java.Lang.Object, INavAppClient, IUtils
		{
			readonly Action<string> report;
			IVehicleProfile vehicleProfile;

			public Client(Action<string> report) => this.report = report;

			public IDebug Debug => null;

			public IGeoCoder GeoCoder => null;

			public ILocationManager LocationManager => null;

			public ITripEventManager TripEventManager => null;

			public ITripManager TripManager => null;

			public IUtils Utils => this;

			public void Close() { }

			public INDSMapUpdateNetworkType MakeNetworkType() => null;

			public IRouteable MakeRouteable(double latitude, double longitude) => null;

			public ITrack MakeTrack() => null;

			public IVehicleProfile MakeVehicleProfile() => new VehicleProfile();

			public void SetVehicleProfile(IVehicleProfile profile, IVehicleProfileListener listener)
			{
				vehicleProfile = profile;
				report("navigation app: vehicle profile " + profile);
				listener.OnInfo(profile);
			}

			public void GetVehicleProfile(IVehicleProfileListener listener) => listener.OnInfo(vehicleProfile ?? new VehicleProfile());

			public void GetMapInfo(IMapInfoListener listener) { }

			public void GetNDSMapUpdateNetworkTypes(INDSMapUpdateNetworkTypeListener listener) { }

			public void IsVehicleProfileModificationRestricted(IVehicleProfileModificationRestrictedListener listener) { }

			public void SetNDSMapUpdateNetworkTypes(INDSMapUpdateNetworkType types, INDSMapUpdateNetworkTypeListener listener) { }

			public void SetVehicleProfileModificationRestricted(bool restricted, IVehicleProfileModificationRestrictedListener listener) { }
		}

		sealed class VehicleProfile : Java.Lang.Object, IVehicleProfile
		{
			readonly SortedDictionary<string, object> attributes = new SortedDictionary<string, object>();

			public string GetAttributeString(string name) => attributes.TryGetValue(name, out var value) ? value as string : null;

			public long GetAttributeLong(string name) => attributes.TryGetValue(name, out var value) && value is long number ? number : 0;

			public void SetAttributeString(string name, string value) => attributes[name] = value;

			public void SetAttributeLong(string name, long value) => attributes[name] = value;

			public override string ToString() => string.Join(", ", attributes.Select(a => a.Key + "=" + a.Value));
		}
	}
}
