// Stand-in of the SDK's sign-in, pay and statistics service: draws a captcha's digits into a
// plain 8-bit RGB PNG (a 5x7 dot font scaled up, a few lines across), no drawing library.
using System;
using System.IO;
using System.IO.Compression;

namespace Servers
{
	public static class CaptchaImage
	{
		private const int Scale = 4;
		private const int Width = 120;
		private const int Height = 40;

		// Rows of the digits 0-9, five dots wide (bit 4 is the left one).
		private static readonly byte[][] Font =
		{
			new byte[] { 0x0E, 0x11, 0x13, 0x15, 0x19, 0x11, 0x0E },
			new byte[] { 0x04, 0x0C, 0x04, 0x04, 0x04, 0x04, 0x0E },
			new byte[] { 0x0E, 0x11, 0x01, 0x02, 0x04, 0x08, 0x1F },
			new byte[] { 0x1F, 0x02, 0x04, 0x02, 0x01, 0x11, 0x0E },
			new byte[] { 0x02, 0x06, 0x0A, 0x12, 0x1F, 0x02, 0x02 },
			new byte[] { 0x1F, 0x10, 0x1E, 0x01, 0x01, 0x11, 0x0E },
			new byte[] { 0x06, 0x08, 0x10, 0x1E, 0x11, 0x11, 0x0E },
			new byte[] { 0x1F, 0x01, 0x02, 0x04, 0x08, 0x08, 0x08 },
			new byte[] { 0x0E, 0x11, 0x11, 0x0E, 0x11, 0x11, 0x0E },
			new byte[] { 0x0E, 0x11, 0x11, 0x0F, 0x01, 0x02, 0x0C },
		};

		/// <summary>
		/// The PNG of the digits in code; the same code gives the same bytes.
		/// </summary>
		public static byte[] Render(string code)
		{
			byte[] rgb = new byte[Width * Height * 3];
			for (int i = 0; i < rgb.Length; i += 3)
			{
				rgb[i] = 0xF0; rgb[i + 1] = 0xF0; rgb[i + 2] = 0xE6;
			}

			// Lines across, placed by the code so every code looks a little different.
			int seed = 17;
			foreach (char c in code)
				seed = seed * 31 + c;
			Random random = new Random(seed);
			for (int line = 0; line < 3; line++)
			{
				int y0 = random.Next(Height), y1 = random.Next(Height);
				for (int x = 0; x < Width; x++)
					SetPixel(rgb, x, y0 + (y1 - y0) * x / Width, 0xA0, 0xA0, 0xC8);
			}

			int glyphWidth = 5 * Scale, glyphHeight = 7 * Scale, gap = 6;
			int total = code.Length * glyphWidth + Math.Max(0, code.Length - 1) * gap;
			int left = (Width - total) / 2, top = (Height - glyphHeight) / 2;
			for (int n = 0; n < code.Length; n++)
			{
				int digit = code[n] - '0';
				if (digit < 0 || digit > 9)
					continue;
				int dy = random.Next(-3, 4);
				for (int row = 0; row < 7; row++)
					for (int col = 0; col < 5; col++)
					{
						if ((Font[digit][row] & (0x10 >> col)) == 0)
							continue;
						for (int sy = 0; sy < Scale; sy++)
							for (int sx = 0; sx < Scale; sx++)
								SetPixel(rgb, left + n * (glyphWidth + gap) + col * Scale + sx, top + dy + row * Scale + sy, 0x20, 0x30, 0x60);
					}
			}
			return EncodePng(Width, Height, rgb);
		}

		private static void SetPixel(byte[] rgb, int x, int y, byte r, byte g, byte b)
		{
			if (x < 0 || y < 0 || x >= Width || y >= Height)
				return;
			int i = (y * Width + x) * 3;
			rgb[i] = r; rgb[i + 1] = g; rgb[i + 2] = b;
		}

		/// <summary>
		/// A PNG of 8-bit RGB rows (color type 2, no interlace, filter 0 on each row).
		/// </summary>
		public static byte[] EncodePng(int width, int height, byte[] rgb)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int y = 0; y < height; y++)
				{
					zlib.WriteByte(0);
					zlib.Write(rgb, y * width * 3, width * 3);
				}
			}

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] header = new byte[13];
			PutInt(header, 0, width);
			PutInt(header, 4, height);
			header[8] = 8;  // bit depth
			header[9] = 2;  // RGB
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			PutInt(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
				typeAndData[i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
			png.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			PutInt(crc, 0, (int)Crc32(typeAndData));
			png.Write(crc, 0, 4);
		}

		private static void PutInt(byte[] into, int at, int value)
		{
			into[at] = (byte)(value >> 24);
			into[at + 1] = (byte)(value >> 16);
			into[at + 2] = (byte)(value >> 8);
			into[at + 3] = (byte)value;
		}

		private static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return ~crc;
		}
	}
}
