// Stand-in for SignaturePad.Forms: the RGBA canvas the strokes are drawn on, written out as PNG.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    class PngImage
    {
        static readonly uint[] CrcTable = MakeCrcTable();
        readonly int _width;
        readonly int _height;
        readonly byte[] _pixels;

        public PngImage(int width, int height, Color background)
        {
            _width = Math.Max(width, 1);
            _height = Math.Max(height, 1);
            _pixels = new byte[_width * _height * 4];
            for (var i = 0; i < _pixels.Length; i += 4)
                SetPixel(i, background);
        }

        public void DrawLine(double x0, double y0, double x1, double y1, double width, Color color)
        {
            var radius = Math.Max(width / 2, 0.5);
            var length = Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
            var steps = Math.Max((int)Math.Ceiling(length * 2), 1);
            for (var s = 0; s <= steps; s++)
            {
                var cx = x0 + (x1 - x0) * s / steps;
                var cy = y0 + (y1 - y0) * s / steps;
                for (var y = (int)Math.Floor(cy - radius); y <= (int)Math.Ceiling(cy + radius); y++)
                {
                    for (var x = (int)Math.Floor(cx - radius); x <= (int)Math.Ceiling(cx + radius); x++)
                    {
                        if (x < 0 || y < 0 || x >= _width || y >= _height)
                            continue;
                        if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= radius * radius)
                            SetPixel((y * _width + x) * 4, color);
                    }
                }
            }
        }

        void SetPixel(int offset, Color color)
        {
            // Color.Default has negative components: drawn as transparent.
            _pixels[offset] = ToByte(color.R);
            _pixels[offset + 1] = ToByte(color.G);
            _pixels[offset + 2] = ToByte(color.B);
            _pixels[offset + 3] = ToByte(color.A);
        }

        static byte ToByte(double component)
        {
            return (byte)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
        }

        public byte[] Encode()
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            var header = new byte[13];
            WriteUInt32(header, 0, (uint)_width);
            WriteUInt32(header, 4, (uint)_height);
            header[8] = 8; // bit depth
            header[9] = 6; // RGBA
            WriteChunk(output, "IHDR", header);

            // Each row starts with filter type 0 (none).
            var raw = new byte[_height * (_width * 4 + 1)];
            for (var y = 0; y < _height; y++)
                Buffer.BlockCopy(_pixels, y * _width * 4, raw, y * (_width * 4 + 1) + 1, _width * 4);

            var zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (var deflate = new DeflateStream(zlib, CompressionLevel.Optimal, true))
                deflate.Write(raw, 0, raw.Length);
            var adler = new byte[4];
            WriteUInt32(adler, 0, Adler32(raw));
            zlib.Write(adler, 0, 4);
            WriteChunk(output, "IDAT", zlib.ToArray());

            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        static void WriteChunk(Stream output, string type, byte[] data)
        {
            var buffer = new byte[data.Length + 12];
            WriteUInt32(buffer, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Buffer.BlockCopy(data, 0, buffer, 8, data.Length);
            WriteUInt32(buffer, data.Length + 8, Crc(buffer, 4, data.Length + 4));
            output.Write(buffer, 0, buffer.Length);
        }

        static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (var d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        static uint Crc(byte[] data, int offset, int count)
        {
            var crc = 0xFFFFFFFFu;
            for (var i = offset; i < offset + count; i++)
                crc = CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }
    }
}
