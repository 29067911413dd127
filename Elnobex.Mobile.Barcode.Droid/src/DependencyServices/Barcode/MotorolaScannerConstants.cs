/*
 * Intent action and extra names that MotorolaBarcodeScanner uses to enumerate scanners, toggle the
 * scanner input plugin and read scan results.
 */
using System.Diagnostics.CodeAnalysis;

namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
	[ExcludeFromCodeCoverage]
	internal static class MotorolaScannerConstants
	{
		public const string ScannerListAction = "com.motorolasolutions.emdk.datawedge.api.ACTION_ENUMERATEDSCANNERLIST";
		public const string EnumeratedScannerListExtra = "DWAPI_KEY_ENUMERATEDSCANNERLIST";
		public const string EnumerateScannersAction = "com.motorolasolutions.emdk.datawedge.api.ACTION_ENUMERATESCANNERS";
		public const string ScannerInputPluginAction = "com.motorolasolutions.emdk.datawedge.api.ACTION_SCANNERINPUTPLUGIN";
		public const string ScannerInputPluginExtra = "com.motorolasolutions.emdk.datawedge.api.EXTRA_PARAMETER";
		/// <summary>
		/// Values put under ScannerInputPluginExtra on a ScannerInputPluginAction broadcast.
		/// </summary>
		public const string ScannerInputPluginExtraEnable = "ENABLE_PLUGIN";
		public const string ScannerInputPluginExtraDisable = "DISABLE_PLUGIN";
		public const string ScanDataStringExtra = "com.motorolasolutions.emdk.datawedge.data_string";
		public const string ScanDataSourceExtra = "com.motorolasolutions.emdk.datawedge.source";
		public const string ScanDataLabelTypeExtra = "com.motorolasolutions.emdk.datawedge.label_type";
		/// <summary>
		/// Differs from the service-defined names above. InitialiseScanner registers for it, so
		/// scan results arrive only through broadcasts sent with exactly this action.
		/// </summary>
		public const string BarcodeScannedAction = "com.elnobex.smartflow.action.BARCODE_SCANNED";
	}
}
