// Stand-in for Mono.Android's Android.Bluetooth: the phone's Bluetooth radio with the host's printer paired
// to it. The printer takes RFCOMM connections and writes every byte it receives to the host's printer file.
// A second printer is paired too but switched off (out of range): connecting to it fails as on the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.Bluetooth
{
	public enum Bond
	{
		None = 10,
		Bonding = 11,
		Bonded = 12,
	}

	public enum State
	{
		Off = 10,
		TurningOn = 11,
		On = 12,
		TurningOff = 13,
	}

	public sealed class BluetoothManager : Java.Lang.Object
	{
		internal BluetoothManager() { }

		public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
	}

	public sealed class BluetoothAdapter : Java.Lang.Object
	{
		public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

		static readonly BluetoothAdapter adapter = new BluetoothAdapter();

		BluetoothAdapter() { }

		public static BluetoothAdapter DefaultAdapter => adapter;

		/// <summary>The name and address the host's printer shows when paired.</summary>
		public static string PrinterName { get; set; } = "Printer";

		public static string PrinterAddress { get; set; } = "00:11:22:33:44:55";

		/// <summary>The name and address of the paired printer that is switched off.</summary>
		public static string SwitchedOffPrinterName { get; set; } = "Printer (switched off)";

		public static string SwitchedOffPrinterAddress { get; set; } = "00:11:22:33:44:66";

		public bool IsEnabled { get; private set; } = true;

		public State State => IsEnabled ? State.On : State.Off;

		public string Name => "Android Phone";

		public string Address => "02:00:00:00:00:00";

		public bool IsDiscovering { get; private set; }

		/// <summary>
		/// Enabling takes effect at once here, and State reads On straight away; on Android
		/// enabling is asynchronous and the adapter passes through TurningOn first.
		/// </summary>
		public bool Enable()
		{
			IsEnabled = true;
			return true;
		}

		public bool Disable()
		{
			IsEnabled = false;
			return true;
		}

		/// <summary>
		/// No device is ever reported as found, and IsDiscovering stays true until CancelDiscovery
		/// is called (Disable leaves it set), unlike Android, where a scan ends by itself after a
		/// short time.
		/// </summary>
		public bool StartDiscovery()
		{
			IsDiscovering = IsEnabled;
			return IsEnabled;
		}

		public bool CancelDiscovery()
		{
			IsDiscovering = false;
			return true;
		}

		/// <summary>The printers, when the host has one (it names a printer file).</summary>
		public ICollection<BluetoothDevice> BondedDevices
			=> IsEnabled && !string.IsNullOrEmpty(PhoneHost.PrinterOutputFile)
				? new List<BluetoothDevice>
				{
					new BluetoothDevice(PrinterAddress, PrinterName, Bond.Bonded),
					new BluetoothDevice(SwitchedOffPrinterAddress, SwitchedOffPrinterName, Bond.Bonded),
				}
				: new List<BluetoothDevice>();

		public BluetoothDevice GetRemoteDevice(string address)
		{
			if (!CheckBluetoothAddress(address))
				throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
			var paired = BondedDevices.FirstOrDefault(d => string.Equals(d.Address, address, StringComparison.OrdinalIgnoreCase));
			return new BluetoothDevice(address.ToUpperInvariant(), paired?.Name, paired != null ? Bond.Bonded : Bond.None);
		}

		public static bool CheckBluetoothAddress(string address)
		{
			if (address == null || address.Length != 17)
				return false;
			for (var i = 0; i < 17; i++)
			{
				var c = address[i];
				if (i % 3 == 2 ? c != ':' : !Uri.IsHexDigit(c) || char.IsLower(c))
					return false;
			}
			return true;
		}
	}

	public sealed class BluetoothDevice : Java.Lang.Object
	{
		internal BluetoothDevice(string address, string name, Bond bondState)
		{
			Address = address;
			Name = name;
			BondState = bondState;
		}

		public string Address { get; }

		public string Name { get; }

		public Bond BondState { get; }

		public bool CreateBond() => BondState == Bond.Bonded;

		/// <summary>
		/// The UUID is ignored here, so any service UUID reaches the printer; on Android it picks
		/// the service that the remote device must offer.
		/// </summary>
		public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

		public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

		public override string ToString() => Address;
	}

	/// <summary>An RFCOMM link to a device; only the host's printer answers a connection, the switched-off one does not.</summary>
	public sealed class BluetoothSocket : Java.Lang.Object
	{
		Stream output;

		internal BluetoothSocket(BluetoothDevice device) => RemoteDevice = device;

		public BluetoothDevice RemoteDevice { get; }

		public bool IsConnected => output != null;

		public Stream OutputStream => output ?? throw new Java.IO.IOException("socket not connected");

		/// <summary>
		/// Each access gives a new empty stream, so a read returns end of stream at once instead of
		/// waiting for the printer's data as a real socket does.
		/// </summary>
		public Stream InputStream => IsConnected ? new MemoryStream(new byte[0], false) : throw new Java.IO.IOException("socket not connected");

		public void Connect()
		{
			var file = PhoneHost.PrinterOutputFile;
			if (!BluetoothAdapter.DefaultAdapter.IsEnabled || string.IsNullOrEmpty(file)
				|| !string.Equals(RemoteDevice.Address, BluetoothAdapter.PrinterAddress, StringComparison.OrdinalIgnoreCase))
				throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
			var folder = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(folder);
			output = new PrinterStream(file);
		}

		public Task ConnectAsync() => Task.Run(Connect);

		public void Close()
		{
			output?.Dispose();
			output = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}

		sealed class PrinterStream : Stream
		{
			readonly string file;

			public PrinterStream(string file) => this.file = file;

			public override bool CanRead => false;

			public override bool CanSeek => false;

			public override bool CanWrite => true;

			public override long Length => throw new NotSupportedException();

			public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

			public override void Flush() { }

			public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

			public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

			public override void SetLength(long value) => throw new NotSupportedException();

			public override void Write(byte[] buffer, int offset, int count)
			{
				lock (typeof(PrinterStream))
				{
					using (var f = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
						f.Write(buffer, offset, count);
				}
			}
		}
	}
}
