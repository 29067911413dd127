/*
 * Wraps a Java version object and reads its integer version code. The class has no public
 * constructor, so instances come from the runtime wrapping a reference that Java returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Calvarex.Sdk.Lib.Version
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.calvarex.sdk.lib.version']/class[@name='SdkVersion']"
	[global::Android.Runtime.Register ("com/calvarex/sdk/lib/version/SdkVersion", DoNotGenerateAcw=true)]
	public class SdkVersion : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/calvarex/sdk/lib/version/SdkVersion", typeof (SdkVersion));

		/// <summary>
		/// Raw JNI handle of the Java class, for use inside this assembly.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected SdkVersion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.version']/class[@name='SdkVersion']/method[@name='getVersionCode' and count(parameter)=0]"
		public virtual unsafe int VersionCode {
			[Register ("getVersionCode", "()I", "")]
			get {
				const string __id = "getVersionCode.()I";
				// Each read crosses into Java and calls getVersionCode; the managed side keeps no
				// cached copy.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}
	}
}
