// Stand-in for the CipherLab reader service of CipherLab handsets (Com.Cipherlab.Barcode.ReaderManager): while
// active it reads each press of the phone's scan key and hands the data to the apps as the
// PASS_DATA_2_APP broadcast, the data ending in a line feed as the reader sends it.
using Android.Content;
using Android.Runtime;

namespace Com.Cipherlab.Barcode
{
	public class ReaderManager : Java.Lang.Object
	{
		const string PassDataAction = "com.cipherlab.barcodebaseapi.PASS_DATA_2_APP";
		static ReaderManager instance;
		bool released;

		ReaderManager() => PhoneHost.ScanTriggered += OnScan;

		/// <summary>The reader service; null on a phone that is not a CipherLab handset.</summary>
		public static ReaderManager InitInstance(Context context)
		{
			if (!string.Equals(Android.OS.Build.Manufacturer, "CipherLab", System.StringComparison.OrdinalIgnoreCase))
				return null;
			if (instance == null || instance.released)
				instance = new ReaderManager();
			return instance;
		}

		public bool Active { get; private set; } = true;

		public int SetActive(bool active)
		{
			Active = active;
			return 0;
		}

		public void Release()
		{
			released = true;
			PhoneHost.ScanTriggered -= OnScan;
		}

		void OnScan(string barcode)
		{
			if (!Active || released)
				return;
			var intent = new Intent(PassDataAction);
			intent.PutExtra("Decoder_Data", barcode + "\n");
			PhoneHost.DeliverBroadcast(intent);
		}
	}
}
