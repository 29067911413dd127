/*
 * Drives a CipherLab reader: enabling turns the ReaderManager on and registers the receiver that
 * delivers scans to the callback, and disabling reverses both. Support is reported
 * unconditionally, because BarcodeScannerService constructs this class only after the model
 * matched and a ReaderManager was obtained.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
	[ExcludeFromCodeCoverage]
	public class CipherLabDeviceBarcodeScanner : IExtendedBarcodeScanner
	{
		private readonly Com.Cipherlab.Barcode.ReaderManager _readerManager;
		private readonly CipherLabDeviceScanReceiver _scanReceiver;
		private readonly ILogger _logger;

		public CipherLabDeviceBarcodeScanner(CipherLabDeviceScanReceiver scanReceiver, Com.Cipherlab.Barcode.ReaderManager readerManager)
		{
			_logger = IoC.ServiceLocator.Resolve<ILogger>();
			_readerManager = readerManager;
			_scanReceiver = scanReceiver;
		}

		public async Task<BarcodeScannerSupported> InitialiseScanner()
		{
			return await GetScannerSupportStatus();
		}

		public void EnableScanner(Action<string> callback)
		{
			_logger.LogMessage(LogLevel.Information, "EnableBarcodeScanner");
			// Checking Active first leaves an already running reader untouched when EnableScanner
			// is called again.
			if(!_readerManager.Active)
			{
			    _readerManager.SetActive(true);
			}
			_scanReceiver.EnableScanner(callback);
		}

		public void DisableScanner() 
		{
			_logger.LogMessage(LogLevel.Information, "DisableBarcodeScanner");
			if (_readerManager.Active)
			{
			    _readerManager.SetActive(false);
			}
			_scanReceiver.DisableScanner();
		}
		/// <summary>
		/// Completes synchronously with Supported, so InitialiseScanner never waits.
		/// </summary>
		public Task<BarcodeScannerSupported> GetScannerSupportStatus()
		{
			return Task.FromResult(BarcodeScannerSupported.Supported);
		}
	}
}
