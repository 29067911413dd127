// Stand-in for Zebra's DataWedge service on Zebra/Motorola handsets: answers the app's scanner enumeration
// and, while its scanner input plugin is enabled, sends each scan to the app as the app's DataWedge profile
// does (the barcode behind its three-character AIM symbology identifier).
using System;
using Android.Content;
using Android.Runtime;

namespace AndroidHost
{
	sealed class DataWedge
	{
		const string EnumerateScannersAction = "com.motorolasolutions.emdk.datawedge.api.ACTION_ENUMERATESCANNERS";
		const string ScannerListAction = "com.motorolasolutions.emdk.datawedge.api.ACTION_ENUMERATEDSCANNERLIST";
		const string ScannerListExtra = "DWAPI_KEY_ENUMERATEDSCANNERLIST";
		const string ScannerInputPluginAction = "com.motorolasolutions.emdk.datawedge.api.ACTION_SCANNERINPUTPLUGIN";
		const string ScannerInputPluginExtra = "com.motorolasolutions.emdk.datawedge.api.EXTRA_PARAMETER";
		const string ProfileScanAction = "com.elnobex.smartflow.action.BARCODE_SCANNED";
		bool pluginEnabled = true;

		public DataWedge() => PhoneHost.ScanTriggered += OnScan;

		public void Detach() => PhoneHost.ScanTriggered -= OnScan;

		static bool OnThisPhone
			=> string.Equals(Android.OS.Build.Manufacturer, "Zebra Technologies", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Android.OS.Build.Manufacturer, "Motorola", StringComparison.OrdinalIgnoreCase);

		public void OnBroadcast(Intent intent)
		{
			if (!OnThisPhone)
				return;
			switch (intent.Action)
			{
				case EnumerateScannersAction:
					var list = new Intent(ScannerListAction);
					list.PutExtra(ScannerListExtra, new[] { "2D Barcode Imager" });
					PhoneHost.DeliverBroadcast(list);
					break;
				case ScannerInputPluginAction:
					pluginEnabled = intent.GetStringExtra(ScannerInputPluginExtra) != "DISABLE_PLUGIN";
					break;
			}
		}

		void OnScan(string barcode)
		{
			if (!OnThisPhone || !pluginEnabled)
				return;
			var scan = new Intent(ProfileScanAction);
			scan.PutExtra("com.motorolasolutions.emdk.datawedge.data_string", "]C0" + barcode);
			scan.PutExtra("com.motorolasolutions.emdk.datawedge.source", "scanner");
			scan.PutExtra("com.motorolasolutions.emdk.datawedge.label_type", "LABEL-TYPE-CODE128");
			PhoneHost.DeliverBroadcast(scan);
		}
	}
}
