// Stand-in for the vehicle around an in-vehicle tablet, a plain stand-in. Its vehicle unit is the Calvarex
// platform that the app's Calvarex SDK (031) talks to: the SDK initialises, and a client that connects while
// the unit is on is told it is connected; "vehicle off" and "vehicle on" switch the unit, and a connected client
// is told when it goes. The tachograph reports a driver card put into or taken out of slot 1 or 2 (the card
// line) to the connected client's handleVehicleMessage, through the binding's connector as Java calls it, while
// the client is registered for that slot's topic. Its navigation app (TomTom) has a quick-launch button that apps set to one of their
// activities; "quicklaunch" taps it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Runtime;
using Com.Calvarex.Sdk.Lib.Android.Vehicle;
using Com.Calvarex.Sdk.Lib.Vehicle;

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
		// The topics of the tachograph's card slots 1 and 2.
		static readonly int[] CardTopics = { 1019, 1020 };

		readonly object gate = new object();
		readonly Action<string> report;
		bool initialized;
		bool on = true;
		IVehicleClientCallback client;
		readonly HashSet<int> topics = new HashSet<int>();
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
					case "registerForTopics":
						topics.UnionWith((int[])arguments[0]);
						break;
					case "unregisterFromTopic":
						topics.Remove(Convert.ToInt32(arguments[0]));
						break;
					case "unregisterFromAllTopics":
						topics.Clear();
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

		/// <summary>
		/// card &lt;slot&gt; &lt;card number&gt; puts a card into slot 1 or 2; card &lt;slot&gt; takes it out. The
		/// tachograph reports the card number as read from the card, or nothing for an empty slot.
		/// </summary>
		public string Card(string rest)
		{
			var parts = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || (parts[0] != "1" && parts[0] != "2"))
				return "Use: card <slot 1 or 2> [card number]";
			var topic = CardTopics[parts[0] == "1" ? 0 : 1];
			IVehicleClientCallback connected;
			lock (gate)
			{
				connected = client;
				if (connected == null || !topics.Contains(topic))
					return "No app is connected to the vehicle unit for driver cards.";
			}
			var message = new VehicleMessage(topic, parts.Length > 1 ? parts[1].Trim() : string.Empty, ValidState.Valid);
			PhoneHost.Post(() => CallJavaMethod(connected, typeof(IVehicleClientCallback), "handleVehicleMessage", message.Handle));
			return null;
		}

		/// <summary>
		/// Calls javaMethodName of the bound interface on the app's object as Java calls it: through the native
		/// callback that the method's connector registers.
		/// </summary>
		static void CallJavaMethod(IVehicleClientCallback target, Type boundInterface, string javaMethodName, params IntPtr[] arguments)
		{
			var register = boundInterface.GetMethods()
				.Select(m => m.GetCustomAttribute<RegisterAttribute>())
				.First(r => r != null && r.Name == javaMethodName);
			var connector = register.Connector.Split(':');
			var invoker = boundInterface.Assembly.GetType(connector[1].Split(',')[0].Trim(), true);
			var callback = (Delegate)invoker.GetMethod(connector[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
			callback.DynamicInvoke(new object[] { IntPtr.Zero, target.Handle }.Concat(arguments.Cast<object>()).ToArray());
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
