/*
 * Picks a device-specific scanner at construction from the manufacturer and model reported by
 * IDeviceInfo, then forwards initialisation, enabling and disabling to it. InitialiseScanner must
 * run first: it stores the support status that EnableScanner and DisableScanner check before
 * touching the chosen scanner. A device with no matching implementation is recorded as
 * NotSupported.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode.BarcodeScannerService))]
namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
	[ExcludeFromCodeCoverage]
	public class BarcodeScannerService : IBarcodeScanner
	{
		private readonly IExtendedBarcodeScanner _extendedBarcodeScanner;
		private readonly ILogger _logger;

		/// <summary>
		/// Written only by InitialiseScanner; callers read it to learn whether scanning can be
		/// offered.
		/// </summary>
		public BarcodeScannerSupported IsScannerSupported { get; private set; }

		public BarcodeScannerService()
		{
			_logger = IoC.ServiceLocator.Resolve<ILogger>();
			var deviceInfo = IoC.ServiceLocator.Resolve<IDeviceInfo>();
			_extendedBarcodeScanner = GetSupportedBarcodeScanner(deviceInfo);
		}

		public async Task InitialiseScanner(string keyboardWedgeIntent)
		{
			await InitialiseScanner();
		}

		public async Task InitialiseScanner()
		{
			if (_extendedBarcodeScanner == null)
			{
				IsScannerSupported = BarcodeScannerSupported.NotSupported;
				return;
			}

			IsScannerSupported = await _extendedBarcodeScanner.InitialiseScanner();
		}

		public void DisableScanner()
		{
			// Returns early unless initialisation reported Supported. Since a missing scanner is
			// recorded as NotSupported, this check also keeps the null field from being called.
			if (IsScannerSupported != BarcodeScannerSupported.Supported)
			{
				return;
			}

			_extendedBarcodeScanner.DisableScanner();
		}

		public void EnableScanner(Action<string> callback)
		{
			if (IsScannerSupported != BarcodeScannerSupported.Supported)
			{
				return;
			}

			_extendedBarcodeScanner.EnableScanner(callback);
		}

		private IExtendedBarcodeScanner GetSupportedBarcodeScanner(IDeviceInfo device)
		{
			var deviceName = device.DeviceName();
			var deviceManufacturerName = device.Manufacturer();
			_logger.LogMessage(LogLevel.Information, "Getting extended barcode scanner implementation for device: " + deviceName +
					" of manufacturer: " + deviceManufacturerName);
			// The manufacturer is compared case-insensitively and the model is upper-cased before
			// the list lookup, so a model reported as "rs31" matches "RS31". If
			// ReaderManager.InitInstance returns null, control falls through the manufacturer
			// check below, so the method ends in the warning and a null result.
			if (deviceManufacturerName.Equals(CipherLab.ManufacturerName, StringComparison.OrdinalIgnoreCase)
				&& CipherLab.SupportedDevices.Contains(deviceName.ToUpperInvariant()))
			{
				var readerManager = Com.Cipherlab.Barcode.ReaderManager.InitInstance(Android.App.Application.Context);
				if (readerManager != null)
				{
					return new CipherLabDeviceBarcodeScanner(new CipherLabDeviceScanReceiver(), readerManager);
				}
			}
			if (deviceManufacturerName.Equals("Zebra Technologies", StringComparison.OrdinalIgnoreCase)
				|| deviceManufacturerName.Equals("Motorola", StringComparison.OrdinalIgnoreCase))
			{
				return new MotorolaBarcodeScanner();
			}
			_logger.LogMessage(LogLevel.Warning, "No extended barcode scanner implementation found for device: " + deviceName +
				" of manufacturer: " + deviceManufacturerName);
			return null;
		}
	}
}
