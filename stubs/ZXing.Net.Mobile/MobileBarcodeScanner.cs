// Stand-in for ZXing.Net.Mobile's Android scanner: the camera scanner is set up with the running
// Application, as the app does at start.
using Android.App;

namespace ZXing.Mobile
{
	public partial class MobileBarcodeScanner
	{
		public static Application Application { get; private set; }

		public static bool IsInitialized => Application != null;

		public static void Initialize(Application app) => Application = app;
	}
}
