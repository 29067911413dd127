/*
 * Mirrors the Java class com/tomtom/navapp/internals/VersionConfig with two constants and a
 * no-argument constructor that creates the Java object through _members. ApiLevel and SdkVersion
 * are C# constants, so their values are copied into calling code at build time and are never read
 * from Java at run time. Changing them means editing these values and rebuilding the callers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using Android.Runtime;
using Java.Interop;

// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='VersionConfig']"
namespace Com.Tomtom.Navapp.Internals
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='VersionConfig']"
	[global::Android.Runtime.Register ("com/tomtom/navapp/internals/VersionConfig", DoNotGenerateAcw=true)]
	public class VersionConfig : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='VersionConfig']/field[@name='API_LEVEL']"
		[Register ("API_LEVEL")]
		public const int ApiLevel = (int) 9;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='VersionConfig']/field[@name='SDK_VERSION']"
		[Register ("SDK_VERSION")]
		public const string SdkVersion = (string) "0.15";
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected VersionConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Table keyed to the Java class name, used only by the constructor and the peer properties
		/// above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/tomtom/navapp/internals/VersionConfig", typeof (VersionConfig));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.tomtom.navapp.internals']/class[@name='VersionConfig']/constructor[@name='VersionConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe VersionConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound, so no second one is created.
			if (Handle != IntPtr.Zero)
				return;
		
			// The Java object is allocated for the runtime type, bound by SetHandle, and only then
			// constructed, so callbacks during construction find this managed object.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__r.Handle,  JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}
