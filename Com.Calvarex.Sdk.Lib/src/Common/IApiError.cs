/*
 * Exposes a Java error object to C# as a read-only pair of code and message. Each getter is bound
 * by its Register attribute to a no-argument Java getter, so every read crosses JNI to the wrapped
 * Java peer.
 */
using System;
using Android.Runtime;

namespace Com.Calvarex.Sdk.Lib.Common
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.calvarex.sdk.lib.common']/interface[@name='IApiError']"
	[Register ("com/calvarex/sdk/lib/common/IApiError", "", "Com.Calvarex.Sdk.Lib.Common.IApiErrorInvoker")]
	public interface IApiError : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable {
		int ErrorCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.common']/interface[@name='IApiError']/method[@name='getErrorCode' and count(parameter)=0]"
			[Register ("getErrorCode", "()I", "GetGetErrorCodeHandler:Com.Calvarex.Sdk.Lib.Common.IApiErrorInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

		/// <summary>
		/// The descriptor ()Ljava/lang/String; returns a Java String, which is marshalled into a C#
		/// string.
		/// </summary>
		string ErrorMessage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.calvarex.sdk.lib.common']/interface[@name='IApiError']/method[@name='getErrorMessage' and count(parameter)=0]"
			[Register ("getErrorMessage", "()Ljava/lang/String;", "GetGetErrorMessageHandler:Com.Calvarex.Sdk.Lib.Common.IApiErrorInvoker, Elnobex.Smartflow.Android.Calvarex")] get;
		}

	}
}
