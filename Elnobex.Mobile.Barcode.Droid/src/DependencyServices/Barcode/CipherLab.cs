/*
 * Holds the manufacturer name and model names that BarcodeScannerService matches, after
 * upper-casing the reported model, to choose the CipherLab scanner.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode
{
	[ExcludeFromCodeCoverage]
	public static class CipherLab
	{
		public const string ManufacturerName = "CipherLab";
		private static readonly IList<string> supportedDevices = new List<string>
			{
				"RS31",
				"RS30",
				"RS50",
				"9700A"
			};

		public static IList<string> SupportedDevices
		{
			get { return supportedDevices; }
		}
	}
}
