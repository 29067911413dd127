/*
 * Receives CipherLab decode broadcasts while registered and passes each non-blank barcode, minus
 * trailing line breaks, to the callback given to EnableScanner. EnableScanner and DisableScanner
 * register and unregister this receiver on the application context, and a flag records whether it
 * is registered.
 */
using System;
using Android.Content;
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
	[ExcludeFromCodeCoverage]
	public class CipherLabDeviceScanReceiver : BroadcastReceiver
	{
		private Action<string> _callback;
		private bool _receiverRegistered;
		private readonly ILogger _logger;

		public CipherLabDeviceScanReceiver()
		{
			_logger = IoC.ServiceLocator.Resolve<ILogger>();
		}
		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action == "com.cipherlab.barcodebaseapi.PASS_DATA_2_APP")
			{
				var barcode = intent.GetStringExtra("Decoder_Data");
				_logger.LogMessage(LogLevel.Information, "Barcode Scan Received. Barcode : " + barcode + ". Source CipherLab RS31 scanner.");
				// Blank or whitespace-only data is logged but not forwarded.
				if (!string.IsNullOrWhiteSpace(barcode))
				{
					barcode = RemoveNewLineCharactersAtTheEnd(barcode);
					_callback.Invoke(barcode);
				}
			}
		}

		internal void EnableScanner(Action<string> callback)
		{
			_callback = callback;
			var filter = new IntentFilter();
			filter.AddAction("com.cipherlab.barcodebaseapi.PASS_DATA_2_APP");
			filter.AddAction("Decoder_Data");
			Android.App.Application.Context.RegisterReceiver(this, filter);
			_receiverRegistered = true;
		}

		internal void DisableScanner()
		{
			// The flag makes a second DisableScanner call, or one made before any EnableScanner,
			// skip UnregisterReceiver.
			if (_receiverRegistered)
			{
				Android.App.Application.Context.UnregisterReceiver(this);
				_receiverRegistered = false;
			}
		}

		/// <summary>
		/// Only trailing CR and LF characters are removed, in any order, so "12345\r\n" becomes
		/// "12345"; leading or inner line breaks stay.
		/// </summary>
		private static string RemoveNewLineCharactersAtTheEnd(string barcode)
		{
			return barcode.TrimEnd('\n', '\r');
		}
	}
}
