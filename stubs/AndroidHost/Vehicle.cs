// Stand-in for the vehicle around an in-vehicle tablet, a plain stand-in. Its vehicle unit is the Calvarex
// platform that the app's Calvarex SDK (031) talks to: the SDK initialises, and a client that connects while
// the unit is on is told it is connected; "vehicle off" and "vehicle on" switch the unit, and a connected client
// is told when it goes. Its navigation app (TomTom) has a quick-launch button that apps set to one of their
// activities; "quicklaunch" taps it.
using System;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Runtime;
using Com.Calvarex.Sdk.Lib.Android.Vehicle;

namespace AndroidHost
{
	sealed class Vehicle
	{
		const string SdkInitializer = "com/calvarex/sdk/lib/android/common/SDKInitializer";
		const string VehicleClient = "com/calvarex/sdk/lib/android/vehicle/VehicleClient";
		const string SdkVersionUtils = "com/calvarex/sdk/lib/android/version/SdkVersionUtils";
		const string SdkVersion = "com/calvarex/sdk/lib/version/SdkVersion";
		const int VersionCode = 3;
		const string SetQuickLaunchAction = "tomtom.intent.action.SET_QUICKLAUNCHBUTTON";
		const string ClearQuickLaunchAction = "tomtom.intent.action.CLEAR_QUICKLAUNCHBUTTON";

		readonly object gate = new object();
		readonly Action<string> report;
		bool initialized;
		bool on = true;
		IVehicleClientCallback client;
		string quickLaunch;

		public Vehicle(Action<string> report)
		{
			this.report = report;
			JavaServices.Classes[SdkInitializer] = Sdk;
			JavaServices.Classes[VehicleClient] = Client;
			// The platform and the SDK library are of one version.
			JavaServices.Classes[SdkVersionUtils] = (method, self, arguments) => method.EndsWith("Version") ? typeof(Com.Calvarex.Sdk.Lib.Version.SdkVersion) : null;
			JavaServices.Classes[SdkVersion] = (method, self, arguments) => method == "getVersionCode" ? VersionCode : null;
		}

		public void Detach()
		{
			JavaServices.Classes.TryRemove(SdkInitializer, out _);
			JavaServices.Classes.TryRemove(VehicleClient, out _);
			JavaServices.Classes.TryRemove(SdkVersionUtils, out _);
			JavaServices.Classes.TryRemove(SdkVersion, out _);
		}

		object Sdk(string method, Java.Interop.IJavaPeerable self, object[] arguments)
		{
			lock (gate)
			{
				if (method == "init" || method == "terminate")
					initialized = method == "init";
				return method == "isInitialized" ? initialized : null;
			}
		}

		object Client(string method, Java.Interop.IJavaPeerable self, object[] arguments)
		{
			lock (gate)
			{
				switch (method)
				{
					case "connect" when on && client == null:
						client = (IVehicleClientCallback)arguments[0];
						PhoneHost.Post(client.OnVehicleClientConnected);
						break;
					case "disconnect":
						client = null;
						break;
				}
				return method == "isConnected" ? client != null : null;
			}
		}

		/// <summary>"vehicle on" or "vehicle off".</summary>
		public string Switch(string state)
		{
			if (state != "on" && state != "off")
				return "Use: vehicle on|off";
			lock (gate)
			{
				on = state == "on";
				if (!on && client != null)
				{
					PhoneHost.Post(client.OnVehicleClientDisconnected);
					client = null;
				}
			}
			return null;
		}

		public void OnBroadcast(Intent intent)
		{
			if (intent.Action == SetQuickLaunchAction)
			{
				quickLaunch = intent.GetStringExtra("intent_uri");
				report("navigation app: quick-launch button set (quicklaunch taps it)");
			}
			else if (intent.Action == ClearQuickLaunchAction)
			{
				quickLaunch = null;
				report("navigation app: quick-launch button cleared");
			}
		}

		/// <summary>The navigation app's quick-launch button: the activity it names comes to the front.</summary>
		public string TapQuickLaunch()
		{
			if (quickLaunch == null)
				return "The navigation app shows no quick-launch button.";
			// "#Intent;...;component=<package>/<activity>;end"
			var package = Regex.Match(quickLaunch, "component=([^/;]+)/").Groups[1].Value;
			if (package != PhoneHost.PackageName)
				return "No app " + package + " on the phone.";
			PhoneHost.BringToForeground();
			return null;
		}
	}
}
