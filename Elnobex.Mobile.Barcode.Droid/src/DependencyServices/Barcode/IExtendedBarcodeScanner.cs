/*
 * Common contract for device-specific scanners: initialise to learn support, then enable with a
 * barcode callback or disable.
 */
using System;
using System.Threading.Tasks;
using Elnobex.Mobile.Barcode.Input;

namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
	public interface IExtendedBarcodeScanner
	{
		Task<BarcodeScannerSupported> InitialiseScanner();

		void EnableScanner(Action<string> callback);

		void DisableScanner();
	}
}
