// The phone's camera, a plain stand-in: a picture taken is a blank (white) image, and the barcode scanner
// reads the QR code the user holds up to it, which is the text of the host's next "qr <text>" line.
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace AndroidHost
{
	sealed class Camera
	{
		const int Width = 640;
		const int Height = 480;

		readonly object gate = new object();
		TaskCompletionSource<string> scan;

		/// <summary>Takes a picture: a white image, as PNG.</summary>
		public Task<Stream> TakePicture() => Task.FromResult<Stream>(new MemoryStream(BlankPng()));

		/// <summary>Opens the scanner; it answers with the code shown to it, or null when the user backs out.</summary>
		public Task<string> Scan()
		{
			lock (gate)
			{
				scan?.TrySetResult(null);
				scan = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
				return scan.Task;
			}
		}

		/// <summary>A QR code held up to the scanner; false when no scanner is open.</summary>
		public bool Show(string text) => Close(text);

		/// <summary>The user backs out of the scanner; false when none is open.</summary>
		public bool Cancel() => Close(null);

		bool Close(string text)
		{
			TaskCompletionSource<string> open;
			lock (gate)
			{
				open = scan;
				scan = null;
			}
			return open != null && open.TrySetResult(text);
		}

		/// <summary>An 8-bit greyscale PNG, every pixel white.</summary>
		static byte[] BlankPng()
		{
			var raw = new byte[Height * (Width + 1)];
			for (var y = 0; y < Height; y++)
			{
				// Each row: filter type 0 (none), then its pixels.
				for (var x = 1; x <= Width; x++)
					raw[y * (Width + 1) + x] = 255;
			}
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				zlib.Write(raw, 0, raw.Length);

			var header = new byte[13];
			WriteUInt32(header, 0, Width);
			WriteUInt32(header, 4, Height);
			header[8] = 8;
			header[9] = 0;

			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream output, string type, byte[] data)
		{
			var chunk = new byte[data.Length + 12];
			WriteUInt32(chunk, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			WriteUInt32(chunk, data.Length + 8, Crc32(chunk, 4, data.Length + 4));
			output.Write(chunk, 0, chunk.Length);
		}

		static void WriteUInt32(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static uint Crc32(byte[] data, int offset, int count)
		{
			var crc = 0xFFFFFFFFu;
			for (var i = offset; i < offset + count; i++)
			{
				crc ^= data[i];
				for (var k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}
	}
}
