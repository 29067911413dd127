/*
 * Talks to the device scanner service only through broadcasts. The constructor registers for the
 * scanner-list reply. InitialiseScanner broadcasts an enumerate request and waits a fixed second
 * for that reply to raise the support flag; only if a scanner was listed does it also register for
 * scanned-barcode broadcasts. EnableScanner and DisableScanner store or clear the callback and
 * broadcast plugin enable or disable requests, and each scan is trimmed and handed to the current
 * callback.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.Content;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
    [ExcludeFromCodeCoverage]
    public class MotorolaBarcodeScanner : BroadcastReceiver, IExtendedBarcodeScanner
	{
		/// <summary>
		/// Static, so enable and disable calls on every instance are serialised against each other.
		/// </summary>
		private static readonly object LockObject = new object();
		private const int ResponseWindowInMs = 1000;
		private readonly ILogger _logger;
		private Action<string> _callback;
		/// <summary>
		/// Starts as NotSupported and is only ever raised to Supported by a scanner-list reply;
		/// nothing resets it.
		/// </summary>
		private BarcodeScannerSupported _barcodeScannerSupported = BarcodeScannerSupported.NotSupported;

		public MotorolaBarcodeScanner()
		{
			_logger = IoC.ServiceLocator.Resolve<ILogger>();
			var barcodeIntentFilter = new IntentFilter(MotorolaScannerConstants.ScannerListAction);

			// From API level 33, registration goes through ContextCompat with the Exported flag so
			// broadcasts sent by another app still reach this receiver; older levels use the plain
			// overload.
			if ((int)Build.VERSION.SdkInt >= 33)
			{
				ContextCompat.RegisterReceiver(Android.App.Application.Context, this, barcodeIntentFilter, (int)ReceiverFlags.Exported);
			}
			else
			{
				Android.App.Application.Context.RegisterReceiver(this, barcodeIntentFilter);
			}
		}

		public async Task<BarcodeScannerSupported> InitialiseScanner()
		{
			_logger.LogMessage(LogLevel.Information, "InitialiseScanner");

			var supported = await GetScannerSupportStatus();
			if (supported != BarcodeScannerSupported.Supported)
			{
				return supported;
			}

			var barcodeIntentFilter = new IntentFilter(MotorolaScannerConstants.BarcodeScannedAction);
			if ((int)Build.VERSION.SdkInt >= 33)
			{
				ContextCompat.RegisterReceiver(Android.App.Application.Context, this, barcodeIntentFilter, (int)ReceiverFlags.Exported);
			}
			else
			{
				Android.App.Application.Context.RegisterReceiver(this, barcodeIntentFilter);
			}
			return supported;     
		}

		public void EnableScanner(Action<string> callback)
		{
			lock (LockObject)
			{
				_logger.LogMessage(LogLevel.Information, "EnableScanner");
				_callback = callback;
				var intent = new Intent(MotorolaScannerConstants.ScannerInputPluginAction);
				intent.PutExtra(MotorolaScannerConstants.ScannerInputPluginExtra, MotorolaScannerConstants.ScannerInputPluginExtraEnable);
				Android.App.Application.Context.SendBroadcast(intent);
			}
		}

		public void DisableScanner()
		{
			lock (LockObject)
			{
				_logger.LogMessage(LogLevel.Information, "DisableScanner");
				// With the callback cleared, any scan broadcast arriving after this point is
				// dropped by the null-conditional invoke.
				_callback = null;
				var disablePluginIntent = new Intent(MotorolaScannerConstants.ScannerInputPluginAction);
				disablePluginIntent.PutExtra(MotorolaScannerConstants.ScannerInputPluginExtra, MotorolaScannerConstants.ScannerInputPluginExtraDisable);
				Android.App.Application.Context.SendBroadcast(disablePluginIntent);
			}
		}

		private async Task<BarcodeScannerSupported> GetScannerSupportStatus()
		{
			var queryIntent = new Intent(MotorolaScannerConstants.EnumerateScannersAction);
			Android.App.Application.Context.SendBroadcast(queryIntent);

			// If the reply lands after this 1000 ms window, this call still returns NotSupported.
			await Task.Delay(ResponseWindowInMs);
			return _barcodeScannerSupported;
		}

		public override void OnReceive(Context context, Intent intent)
		{
			switch (intent?.Action)
			{
				case MotorolaScannerConstants.ScannerListAction:
					HandleBarcodeScannerListReceived(intent);
					break;
				case MotorolaScannerConstants.BarcodeScannedAction:
					HandleBarcodeReceived(intent);
					break;
			}
		}

		private void HandleBarcodeScannerListReceived(Intent intent)
		{
			_logger.LogMessage(LogLevel.Information, "HandleBarcodeScannerListReceived");

			// get the scanner list
			string[] scannerList = intent.Extras?.GetStringArray(MotorolaScannerConstants.EnumeratedScannerListExtra);

			// A null extras bundle, a missing key or an empty array leaves the flag unchanged.
			if (scannerList?.Length > 0)
			{
				_barcodeScannerSupported = BarcodeScannerSupported.Supported;
			}
		}

		private void HandleBarcodeReceived(Intent intent)
		{
			string data = intent.GetStringExtra(MotorolaScannerConstants.ScanDataStringExtra);
			var source = intent.GetStringExtra(MotorolaScannerConstants.ScanDataSourceExtra);
			var labelType = intent.GetStringExtra(MotorolaScannerConstants.ScanDataLabelTypeExtra);
			// The first three characters are dropped when the data is longer than three, so
			// "XYZ12345" becomes "12345". Data of three or fewer characters, or null, passes
			// through unchanged.
			string barcode = data?.Length > 3 ? data.Substring(3, data.Length - 3) : data;

			_logger.LogMessage(LogLevel.Information, $"HandleBarcodeReceived Barcode {data}. Source {source}. LabelType {labelType}.");
			if (!string.IsNullOrEmpty(barcode))
			{
				_callback?.Invoke(barcode);
			}
		}
	}
}
