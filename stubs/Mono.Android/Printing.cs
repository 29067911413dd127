// Stand-in for Mono.Android's Android.Graphics Bitmap and BitmapFactory, as far as the printing module
// uses them: decoding PNG image data (the captured signature) and reading its pixels as ARGB colours.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		readonly int[] pixels;

		internal Bitmap(int width, int height, int[] pixels)
		{
			Width = width;
			Height = height;
			this.pixels = pixels;
		}

		public int Width { get; }

		public int Height { get; }

		public bool IsRecycled { get; private set; }

		/// <summary>The colour at (x, y) as 0xAARRGGBB.</summary>
		public int GetPixel(int x, int y)
		{
			if (IsRecycled)
				throw new Java.Lang.IllegalStateException("Can't call getPixel() on a recycled bitmap");
			if (x < 0 || y < 0 || x >= Width || y >= Height)
				throw new Java.Lang.IllegalArgumentException("x and y must be inside the bitmap");
			return pixels[y * Width + x];
		}

		/// <summary>
		/// Only marks the bitmap; the pixel array stays, whereas Android frees the bitmap's pixel
		/// memory.
		/// </summary>
		public void Recycle() => IsRecycled = true;
	}

	public static class BitmapFactory
	{
		static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		/// <summary>Decodes a PNG (8-bit grey, RGB, palette, grey+alpha or RGBA, not interlaced); null when it can't.</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			// An offset or length outside data makes MemoryStream throw an ArgumentException,
			// caught below, so this stub returns null where Android throws
			// ArrayIndexOutOfBoundsException.
			try
			{
				// Only PNG is read; JPEG, WebP and the other formats Android's BitmapFactory
				// decodes give null here.
				return DecodePng(new MemoryStream(data, offset, length, false));
			}
			catch (Exception e) when (e is IOException || e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				return null;
			}
		}

		static Bitmap DecodePng(Stream stream)
		{
			var reader = new BinaryReader(stream);
			var signature = reader.ReadBytes(8);
			for (var i = 0; i < 8; i++)
			{
				if (signature.Length < 8 || signature[i] != PngSignature[i])
					return null;
			}

			int width = 0, height = 0, bitDepth = 0, colourType = 0, interlace = 0;
			byte[] palette = null, transparency = null;
			var compressed = new MemoryStream();
			while (stream.Position < stream.Length)
			{
				var chunkLength = ReadInt(reader);
				var type = new string(reader.ReadChars(4));
				var chunk = reader.ReadBytes(chunkLength);
				reader.ReadBytes(4);
				switch (type)
				{
					case "IHDR":
						width = ReadInt(chunk, 0);
						height = ReadInt(chunk, 4);
						bitDepth = chunk[8];
						colourType = chunk[9];
						interlace = chunk[12];
						break;
					case "PLTE": palette = chunk; break;
					case "tRNS": transparency = chunk; break;
					case "IDAT": compressed.Write(chunk, 0, chunk.Length); break;
				}
				if (type == "IEND")
					break;
			}

			var channels = new Dictionary<int, int> { { 0, 1 }, { 2, 3 }, { 3, 1 }, { 4, 2 }, { 6, 4 } };
			if (bitDepth != 8 || interlace != 0 || !channels.ContainsKey(colourType) || width <= 0 || height <= 0)
				return null;

			var bytesPerPixel = channels[colourType];
			var stride = width * bytesPerPixel;
			var raw = new byte[height * (stride + 1)];
			compressed.Position = 2; // the zlib header
			using (var inflater = new DeflateStream(compressed, CompressionMode.Decompress))
			{
				var read = 0;
				int n;
				while (read < raw.Length && (n = inflater.Read(raw, read, raw.Length - read)) > 0)
					read += n;
				if (read < raw.Length)
					return null;
			}

			var pixels = new int[width * height];
			var previous = new byte[stride];
			var line = new byte[stride];
			for (var y = 0; y < height; y++)
			{
				var filter = raw[y * (stride + 1)];
				Array.Copy(raw, y * (stride + 1) + 1, line, 0, stride);
				for (var i = 0; i < stride; i++)
				{
					int left = i >= bytesPerPixel ? line[i - bytesPerPixel] : 0;
					int up = previous[i];
					int upLeft = i >= bytesPerPixel ? previous[i - bytesPerPixel] : 0;
					switch (filter)
					{
						case 1: line[i] += (byte)left; break;
						case 2: line[i] += (byte)up; break;
						case 3: line[i] += (byte)((left + up) / 2); break;
						case 4: line[i] += (byte)Paeth(left, up, upLeft); break;
					}
				}

				for (var x = 0; x < width; x++)
				{
					var p = x * bytesPerPixel;
					int r, g, b, a = 255;
					switch (colourType)
					{
						case 0:
							r = g = b = line[p];
							if (transparency != null && transparency.Length >= 2 && line[p] == transparency[1])
								a = 0;
							break;
						case 2:
							r = line[p]; g = line[p + 1]; b = line[p + 2];
							break;
						case 3:
							r = palette[line[p] * 3]; g = palette[line[p] * 3 + 1]; b = palette[line[p] * 3 + 2];
							if (transparency != null && line[p] < transparency.Length)
								a = transparency[line[p]];
							break;
						case 4:
							r = g = b = line[p]; a = line[p + 1];
							break;
						default:
							r = line[p]; g = line[p + 1]; b = line[p + 2]; a = line[p + 3];
							break;
					}
					pixels[y * width + x] = (a << 24) | (r << 16) | (g << 8) | b;
				}

				var swap = previous;
				previous = line;
				line = swap;
			}

			return new Bitmap(width, height, pixels);
		}

		static int Paeth(int a, int b, int c)
		{
			var p = a + b - c;
			int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static int ReadInt(BinaryReader reader) => ReadInt(reader.ReadBytes(4), 0);

		static int ReadInt(byte[] bytes, int offset) => (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
	}
}
