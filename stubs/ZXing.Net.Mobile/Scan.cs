// Stand-in for ZXing.Net.Mobile: scanning a barcode with the camera. The host is the camera: it
// answers with the text of the barcode held in front of it, or null when the user backs out.
using System;
using System.Threading.Tasks;

namespace ZXing
{
	public class Result
	{
		public Result(string text)
		{
			Text = text;
		}

		public string Text { get; }
	}
}

namespace ZXing.Mobile
{
	public partial class MobileBarcodeScanner
	{
		/// <summary>Set by the host: shows the scanner and returns the barcode read, or null.</summary>
		public static Func<Task<string>> Camera { get; set; }

		/// <summary>Null when the scan is cancelled, or when the phone has no camera.</summary>
		public async Task<Result> Scan()
		{
			var camera = Camera;
			if (camera == null)
				return null;
			var text = await camera();
			return text == null ? null : new Result(text);
		}
	}
}
