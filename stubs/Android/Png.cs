// Part of the phone stand-in: writes a blank (transparent) PNG of a given size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Android.Graphics
{
    internal static class Png
    {
        private static readonly uint[] CrcTable = BuildCrcTable();

        public static void WriteBlank(Stream stream, int width, int height)
        {
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, (uint)width);
            WriteInt(header, 4, (uint)height);
            header[8] = 8; // bit depth
            header[9] = 6; // RGBA
            WriteChunk(stream, "IHDR", header);

            var raw = new byte[height * (width * 4 + 1)];
            using (var compressed = new MemoryStream())
            {
                compressed.WriteByte(0x78);
                compressed.WriteByte(0x9C);
                using (var deflate = new DeflateStream(compressed, CompressionLevel.Optimal, true))
                {
                    deflate.Write(raw, 0, raw.Length);
                }

                uint a = 1, b = 0;
                foreach (var x in raw)
                {
                    a = (a + x) % 65521;
                    b = (b + a) % 65521;
                }

                var adler = new byte[4];
                WriteInt(adler, 0, (b << 16) | a);
                compressed.Write(adler, 0, 4);
                WriteChunk(stream, "IDAT", compressed.ToArray());
            }

            WriteChunk(stream, "IEND", new byte[0]);
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var length = new byte[4];
            WriteInt(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            var typeBytes = Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var x in typeBytes)
            {
                crc = CrcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
            }

            foreach (var x in data)
            {
                crc = CrcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
            }

            var crcBytes = new byte[4];
            WriteInt(crcBytes, 0, crc ^ 0xFFFFFFFF);
            stream.Write(crcBytes, 0, 4);
        }

        private static void WriteInt(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                var c = n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }

                table[n] = c;
            }

            return table;
        }
    }
}
