// Stand-in for the Calvarex vehicle platform in the cab and its SDK (the Java side of the 031 binding):
// the SDK starts and stops, the app's vehicle client connects and registers for topics, and the
// tachograph reports a driver card put into or taken out of slot 1 or 2 (the card line) to the connected
// client's handleVehicleMessage, on the main thread, while the client is registered for that slot.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Calvarex.Sdk.Lib.Android.Vehicle;
using Com.Calvarex.Sdk.Lib.Version;
using Com.Calvarex.Sdk.Lib.Vehicle;
using Java.Interop;

namespace AndroidHost
{
	sealed class VehicleUnit
	{
		const string Sdk = "com/calvarex/sdk/lib/android/common/SDKInitializer";
		const string Client = "com/calvarex/sdk/lib/android/vehicle/VehicleClient";
		const string VersionUtils = "com/calvarex/sdk/lib/android/version/SdkVersionUtils";
		const string SdkVersionClass = "com/calvarex/sdk/lib/version/SdkVersion";
		const int PlatformVersion = 3;
		const int LibVersion = 2;
		// The topics of the tachograph's card slots 1 and 2.
		static readonly int[] CardTopics = { 1019, 1020 };

		readonly HashSet<int> topics = new HashSet<int>();
		readonly Dictionary<IntPtr, int> versions = new Dictionary<IntPtr, int>();
		bool initialized;
		IntPtr callback;

		public VehicleUnit()
		{
			JavaLibrary.Implement(Sdk, "init.(Landroid/content/Context;)V", (self, args) => Do(() => initialized = true));
			JavaLibrary.Implement(Sdk, "isInitialized.()Z", (self, args) => initialized ? 1 : 0);
			JavaLibrary.Implement(Sdk, "terminate.()V", (self, args) => Do(() =>
			{
				initialized = false;
				callback = IntPtr.Zero;
			}));
			JavaLibrary.Implement(Client, "connect.(Lcom/calvarex/sdk/lib/android/vehicle/IVehicleClientCallback;Landroid/content/Context;)V",
				(self, args) => Do(() =>
				{
					callback = (IntPtr)args[0];
					Tell(callback, "onVehicleClientConnected");
				}));
			JavaLibrary.Implement(Client, "isConnected.()Z", (self, args) => callback != IntPtr.Zero ? 1 : 0);
			JavaLibrary.Implement(Client, "disconnect.()V", (self, args) => Do(() =>
			{
				Tell(callback, "onVehicleClientDisconnected");
				callback = IntPtr.Zero;
			}));
			JavaLibrary.Implement(Client, "registerForTopics.([I)V", (self, args) => Do(() => topics.UnionWith(JNIEnv.GetArray<int>((IntPtr)args[0]))));
			JavaLibrary.Implement(Client, "unregisterFromTopic.(I)V", (self, args) => Do(() => topics.Remove((int)args[0])));
			JavaLibrary.Implement(Client, "unregisterFromAllTopics.()V", (self, args) => Do(topics.Clear));
			JavaLibrary.Implement(VersionUtils, "getPlatformVersion.(Landroid/content/Context;)Lcom/calvarex/sdk/lib/version/SdkVersion;",
				(self, args) => (long)NewVersion(PlatformVersion));
			JavaLibrary.Implement(VersionUtils, "getLibVersion.(Landroid/content/Context;)Lcom/calvarex/sdk/lib/version/SdkVersion;",
				(self, args) => (long)NewVersion(LibVersion));
			JavaLibrary.Implement(SdkVersionClass, "getVersionCode.()I", (self, args) => versions[self]);
		}

		/// <summary>The unit goes with the phone.</summary>
		public void Detach()
		{
			foreach (var jniClass in new[] { Sdk, Client, VersionUtils, SdkVersionClass })
				JavaLibrary.Forget(jniClass);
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
			if (callback == IntPtr.Zero || !topics.Contains(topic))
				return "No app is connected to the vehicle unit for driver cards.";
			var message = new VehicleMessage(topic, parts.Length > 1 ? parts[1].Trim() : string.Empty, ValidState.Valid);
			var client = callback;
			PhoneHost.Post(() => JavaLibrary.CallManaged(client, typeof(IVehicleClientCallback), "handleVehicleMessage", message.Handle));
			return null;
		}

		static long Do(Action action)
		{
			action();
			return 0;
		}

		static void Tell(IntPtr client, string callbackName)
		{
			if (client != IntPtr.Zero)
				PhoneHost.Post(() => JavaLibrary.CallManaged(client, typeof(IVehicleClientCallback), callbackName));
		}

		IntPtr NewVersion(int code)
		{
			var version = JavaLibrary.NewObject(typeof(SdkVersion));
			versions[version] = code;
			return version;
		}
	}
}
